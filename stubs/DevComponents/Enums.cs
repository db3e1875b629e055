// Stand-in for the DevComponents DotNetBar library (not the real library), written from the callers.
// The enums below hold the values that the SydaVan forms name, plus CheckBox and Top, the
// defaults that a control has before a form sets the property.
namespace DevComponents.DotNetBar
{
    public enum eButtonColor { BlueOrb, BlueWithBackground, OrangeWithBackground }

    public enum eCheckBoxStyle { CheckBox, RadioButton }

    public enum eCircularProgressType { Dot }

    public enum eColorSchemePart
    {
        BarBackground,
        ItemPressedBackground,
        ItemPressedBackground2,
        ItemText,
        PanelBackground,
        PanelBackground2,
        PanelBorder,
        PanelText
    }

    public enum eCornerType { Square, Rounded }

    public enum eDotNetBarStyle { Office2000, Office2007, Office2010, StyleManagerControlled }

    public enum ePopupSide { Bottom, Top }

    public enum eProgressBarItemColor { Normal }

    public enum eSplitterStyle { Office2007 }

    public enum eStyleBorderType { Etched, Solid }

    public enum eStyleTextAlignment { Near, Center, Far }

    public enum eStyleTextTrimming { Word }

    public enum eSuperTabStyle { VisualStudio2008Document }

    public enum eTabStripAlignment { Top, Left }

    public enum eWizardFormAcceptButton { FinishAndNext }
}
