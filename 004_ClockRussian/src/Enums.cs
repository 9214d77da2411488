using System;
using System.Windows.Forms;

namespace FontsClock
{
   /// <summary>
   /// Left and Right hold two bits each, so one mask matches the sides (1, 2) and the corners (16,
   /// 32).
   /// </summary>
   [Flags]
   enum AlignBits:byte { Top = 8, Left = 16 + 1, Right = 32 + 2, Bottom = 4 }

   /// <summary>
   /// Относительное положение объектов. Также задают на каком краю объекта закрепить его при его растяжке
   /// </summary>
   [Flags]
   enum Alignment : byte
   {
      /// <summary>
      /// HasFlag(Центр) is true for every value, since zero has no bits.
      /// </summary>
      Центр = 0,
      Левый = 1, Правый = 2, Верхний = 8, Нижний = 4,
      /// <summary>
      /// Corners carry the side in bit 16 or 32, so ЛевыйВерхний &amp; Левый is 0; test sides with
      /// AlignBits.
      /// </summary>
      ЛевыйВерхний = 24, ЛевыйНижний = 20,
      ПравыйВерхний = 40, ПравыйНижний = 36,
   }
   [Flags]
   enum AnimateOptions
   {
      /// <summary>
      /// Effect flags sit above the direction bits 1 to 16, so both kinds OR together.
      /// </summary>
      AWHide = 65536,
      AWShow = 0x20000,
      AWSlide = 0x40000,
      AWBlend = 0x80000,

      VertPositive = 1,
      VertNegative = 2,
      HorzPositive = 4,
      HorzNegative = 8,
      Center = 16
   }

   enum BackType:byte { Bar, Ellipse }

   enum ClearPast:byte { Сразу = 0, Никогда = 1, ЧерезЧас = 2, ЧерезМинуту = 3,
      НаСледующийДень = 4, ЧерезНесколькоДней = 5
   }

   /// <summary>
   /// Тип кнопки главной формы
   /// </summary>
   enum ButtonStyle { Плоская, Подъёмная, Стандартная, Системная }

   /// <summary>
   /// Отображение цифр часов
   /// </summary>
   enum FillDigits:byte { Простой, Градиент, Прозрачный }

   /// <summary>
   /// При каком составе вызывающихся часов, когда прятать календарь
   /// </summary>
   [Flags]
   enum CapturePart : byte
   {
      /// <summary>
      /// Top is 1 here but 8 in Alignment, so casting between the two does not map sides.
      /// </summary>
      None = 0, Top = 1, Left = 2, Right = 4, Bottom = 8,
      LeftRight = 2 + 4, TopBottom = 1 + 8,
   }

   enum AlarmDays : byte
   {
      КаждыйДень, Сегодня, Завтра, РабочиеДни, ВыходныеДни,
      НекоторыеДни,
      ПрошедшиеДни
   }
   /// <summary>
   /// Как отображать стандартный рисунок часов. 
   /// </summary>
   enum DrawType
   {
      /// <summary>
      /// Размножать картинку на всё пространство
      /// </summary>
      Tiled,
      /// <summary>
      /// Поместить по центру
      /// </summary>
      Centre,
      /// <summary>
      /// Растянуть до указанного пространства
      /// </summary>
      Stretched,
      /// <summary>
      /// Вписать картинку в пространство
      /// </summary>
      FitToImage,
      /// <summary>
      /// Вписать в пространство с сохранением пропорций
      /// </summary>
      Proportional,
      FitToImagePlus,
      ProportionalPlus,
   }

   enum IconDrawType:byte { Clock, Centre, Stretched, Proportional, ProportionalPlus}
   /// <summary>
   /// Как рисовать значок при картинке круглой формы
   /// </summary>
   enum IconDraw:byte { Квадрат, Окружность }

   enum BorderType:byte { Нет, Простая, Утопленная }
   /// <summary>
   /// Not flags: 5 and 6 are their own codes, and 5 as bits is Position|Count.
   /// </summary>
   public enum ShowMode : byte { Hide = 0, Count = 1, Index = 2, Length = 3, Position = 4,
      IndexCount = 5, PositionLength = 6
   }

   enum GradientMode : byte { Горизонталь, Вертикаль, Диагональ }

   enum HotKeyMode : byte { Ctrl_Alt, Ctrl_Win, Wind_Alt, Wind_Sht, Один_Win }

   /// <summary>
   /// Values 3 and 4 have no name.
   /// </summary>
   enum FormBorder:byte { Нет, Простая, Утопленная, Упрощённая = 5 }

   enum WhatTheName { Дата, Время, ДеньНедели, Определённое, Никакое }
   enum DataIn:byte { Parent = 0, Program, AppData }

   enum DigitalMode : byte { Текущее, Внутреннее, Настраиваемое }
   enum Culture:byte { Общий, Некоторый, Неизменяемый }
}
