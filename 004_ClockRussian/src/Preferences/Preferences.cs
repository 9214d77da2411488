/*
 * Exposes the configuration's colors, font and yes/no flags as properties grouped into two
 * categories for a property editor. Each getter reads a field of the shared config object. Each
 * setter passes that field by reference to a helper together with a Reason code. SetYesNo converts
 * the YesNo value to the stored bool, writes only a changed value, and then raises AcceptChanges
 * so listeners can react to that setting. Colors and fonts go through SetColor and SetFont.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;

/// <summary>
/// Предпочтения. Дизайн
/// </summary>
class Preferences : PreferencesBase
{

    /// <summary>
    /// DefaultValue lets a property grid show non-default values in bold and reset them to Maroon,
    /// and XmlSerializer skips writing a value equal to it. It does not itself initialize
    /// config.helpTextColor.
    /// </summary>
    [Category(strPrefDesign), Description("Эта подсказка.\nИзначально: Maroon"),
    DefaultValue(typeof(Color), "Maroon")]
    public Color ТекстВнизу
    {
        get { return config.helpTextColor; }
        set { SetColor(ref config.helpTextColor, value, Reason.HelpTextColor); }
    }

    [Category(strPrefDesign), Description("Эта подсказка.\nИзначально: BlanchedAlmond"),
    DefaultValue(typeof(Color), "BlanchedAlmond")]
    public Color ФонВнизу
    {
        get { return config.helpBackColor; }
        set { SetColor(ref config.helpBackColor, value, Reason.HelpBackColor); }
    }

    [Category(strPrefDesign), Description("Общая область.\nИзначально: White"),
    DefaultValue(typeof(Color), "White")]
    public Color ФонОкна
    {
        get { return config.viewBackColor; }
        set { SetColor(ref config.viewBackColor, value, Reason.ViewBackColor); }
    }

    [Category(strPrefDesign), Description("Общая область.\nИзначально: Black"),
    DefaultValue(typeof(Color), "Black")]
    public Color ТекстОкна
    {
        get { return config.viewTextColor; }
        set { SetColor(ref config.viewTextColor, value, Reason.ViewTextColor); }
    }

    [Category(strPrefDesign), Description("Для линий и групп.\nИзначально: AntiqueWhite"),
    DefaultValue(typeof(Color), "AntiqueWhite")]
    public Color ФонЛиний
    {
        get { return config.lineBackColor; }
        set { SetColor(ref config.lineBackColor, value, Reason.LineBackColor); }
    }

    [Category(strPrefDesign), Description("Только для .NET 2.0" + "\nИзначально: SaddleBrown"),
    DefaultValue(typeof(Color), "SaddleBrown")]
    public Color ТекстГрупп
    {
        get { return config.lineTextColor; }
        set { SetColor(ref config.lineTextColor, value, Reason.LineTextColor); }
    }

    [Category(strPrefDesign), Description("Изменять шрифт, см: Общий шрифт"),
    DefaultValue(typeof(YesNo), "Нет")]
    public YesNo СвойШрифт
    {
        get { return GetYesNo(config.setPrefFont); }
        // This uses the same Reason.PrefViewFont as the ОбщийШрифт setter, so toggling this flag
        // signals the same reason as changing the font itself.
        set { SetYesNo(ref config.setPrefFont, value, Reason.PrefViewFont); }
    }

    [Category(strPrefDesign), Description("Общий шрифт, см: Свой шрифт.\nИзначально: 'Tahoma; 9'"),
    DefaultValue(typeof(Font), "Tahoma, 9")]
    public Font ОбщийШрифт
    {
        get { return config.prefViewFont; }
        set { SetFont(ref config.prefViewFont, value, Reason.PrefViewFont); }
    }

    /// <summary>
    /// Предпочтения. Поведение
    /// </summary>
    [Category(strPrefIsTo), Description("Можно ли закрыть клавишей Escape"),
    DefaultValue(typeof(YesNo), "Да")]
    public YesNo ЗакрыватьЧерезEscape
    {
        get { return GetYesNo(config.prefByEscape); }
        // The two-argument overload reports a change here with Reason.Nothing rather than a
        // specific reason code.
        set { SetYesNo(ref config.prefByEscape, value); }
    }

    [Category(strPrefIsTo), Description("Показывать эту область"),
    DefaultValue(typeof(YesNo), "Да")]
    public YesNo ПоказыватьПодсказки
    {
        get { return GetYesNo(config.showHelpPane); }
        set { SetYesNo(ref config.showHelpPane, value, Reason.ShowHelpPane); }
    }

    [Category(strPrefIsTo), Description("Начинать с закрытыми группами"),
    DefaultValue(typeof(YesNo), "Да")]
    public YesNo СЗакрытымиГруппами
    {
        get { return GetYesNo(config.closedGroups); }
        set { SetYesNo(ref config.closedGroups, value); }
    }

    [Category(strPrefIsTo), Description("Прятать эти предпочтения вместо закрытия." + "\nЭто может прерывать выключение компьютера."),
    DefaultValue(typeof(YesNo), "Да")]
    public YesNo ПрятатьПредпочтения
    {
        get { return GetYesNo(config.hideOnClose); }
        set { SetYesNo(ref config.hideOnClose, value, Reason.HideOnClose); }
    }

    /// <summary>
    /// bool => YesNo
    /// </summary>
    public static YesNo GetYesNo(bool source)
    {
        // true maps to Да and false to Нет. Every YesNo getter in this class relies on this
        // conversion.
        return source ? YesNo.Да : YesNo.Нет;
    }

    /// <summary>
    /// YesNo => bool
    /// </summary>
    protected static void SetYesNo(ref bool target, YesNo source)
    {
        // Delegates with Reason.Nothing for settings whose change needs no specific reaction, such
        // as ЗакрыватьЧерезEscape and СЗакрытымиГруппами.
        SetYesNo(ref target, source, Reason.Nothing);
    }

    /// <summary>
    /// YesNo => bool
    /// </summary>
    protected static void SetYesNo(ref bool target, YesNo source, Byte reason)
    {
        // For example, if target is false and source is Да, newTarget is true and differs, so
        // target becomes true and AcceptChanges(reason) fires. Setting Нет while target is already
        // false does nothing and raises no event.
        bool newTarget = source == YesNo.Да;
        if (target != newTarget)
        {
            target = newTarget;
            // AcceptChanges is used from a static method, so it is static and shared by every
            // instance. The null check skips the call when nothing is subscribed.
            if (AcceptChanges != null)
            { AcceptChanges(reason); }
        }
    }

    /// <summary>
    /// Предпочтения. Поведение
    /// </summary>
    public const string strPrefIsTo = "7a. Предпочтения. Поведение";
    /// <summary>
    /// Предпочтения. Дизайн
    /// </summary>
    public const string strPrefDesign = "7b. Предпочтения. Дизайн";
}
