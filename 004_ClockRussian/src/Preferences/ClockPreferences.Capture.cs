/*
 * Exposes the clock's snapping and alignment settings as property-grid properties under one shared
 * category. Each property reads a clockConfig field directly, and its setter writes back through
 * SetInt32 or SetYesNo together with a ClockReason code. Two methods route new clock and icon
 * image file names to SetImageName.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

   /// <summary>
   /// Да is 0 and Нет is 1.
   /// </summary>
   internal enum YesNo:byte { Да, Нет }

   /// <summary>
   /// Настройки часов
   /// </summary>
   partial class ClockPreferences:Preferences
   {
      [Description("Расстояние для захвата (точек).\nИзначально: 32"), Category(strPlusCapture),
      DefaultValue(32)]
      public int ПромежутокЗахвата
      {
         // The setter gives SetInt32 the bounds 4 and 64 for this distance, plus
         // ClockReason.DeltaCapture.
         get { return clockConfig.DeltaCapture; } set { SetInt32(ref clockConfig.DeltaCapture, value, 4,64, ClockReason.DeltaCapture); }
      }

      // Выравнивать формы по формам
      [Category(strPlusCapture), Description("Выравнивать формы по формам"),
      DefaultValue(YesNo.Да)]
      public YesNo ФормаЛипнетКФорме
      {
         // GetYesNo and SetYesNo convert between the stored AlignByForms field and the YesNo value
         // shown in the grid.
         get { return GetYesNo(clockConfig.AlignByForms); } set { SetYesNo(ref clockConfig.AlignByForms, value, ClockReason.AlignByForms); }
      }

      // Выравнивать формы по часам
      [Description("Выравнивать формы по часам"), 
      DefaultValue(YesNo.Нет)]
      [Category(strPlusCapture)]
      public YesNo ФормаЛипнетКЧасам
      {
         get { return GetYesNo(clockConfig.AlignByClock); } set { SetYesNo(ref clockConfig.AlignByClock, value, ClockReason.AlignByClock); }
      }
      /// <summary>
      /// Часы выравниваются по линиям
      /// </summary>
      [Category(strPlusCapture), Description("Захват часов решёткой"),
      DefaultValue(YesNo.Нет)]
      public YesNo ЧасыРешёткой
      {
         get { return GetYesNo(clockConfig.ClockToLines); } set { SetYesNo(ref clockConfig.ClockToLines, value, ClockReason.ClockToLines); }
      }

      /// <summary>
      /// Часы выравниваются по границам экрана
      /// </summary>
      [Category(strPlusCapture), Description("Захват часов краем экрана"),
      DefaultValue(YesNo.Да)]
      public YesNo ЧасыЭкраном
      {
         get { return GetYesNo(clockConfig.ClockToScreen); } set { SetYesNo(ref clockConfig.ClockToScreen, value, ClockReason.ClockToScreen); }
      }

      /// <summary>
      /// Шаг решётки с которым выравнивается положение часов
      /// </summary>
      [Description("Размер решётки выравнивания (точек).\nИзначально: 64"),
      Category(strPlusCapture), DefaultValue(64)]
      public int ШагРешётки
      {
         // Grid step bounds passed to SetInt32 are 8 and 256, and the default is 64.
         get { return clockConfig.DeltaGrid; } set { SetInt32(ref clockConfig.DeltaGrid, value, 8,256, ClockReason.DeltaGrid); }
      }


      public void SetClockImageFile(string imageFile, byte reason)
      {
         // The clock image shares clockConfig.ImagesFolder with the icon, but has its own folder
         // field, imageFolder, passed by ref with the "Clock" tag.
         SetImageName(ref clockConfig.ImageFile, imageFile, "Clock", clockConfig.ImagesFolder,
            ref clockConfig.imageFolder, reason);
      }
      public void SetIconImageFile(string imageFile, byte reason)
      {
         // Same call as for the clock image, but with the "Icon" tag and the iconFolder field.
         SetImageName(ref clockConfig.IconImage, imageFile, "Icon", clockConfig.ImagesFolder,
            ref clockConfig.iconFolder, reason);
      }
   }

