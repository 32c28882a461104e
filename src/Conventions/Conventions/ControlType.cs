/*
 * Lists the control kinds a configuration element can use, with the name each takes in serialized
 * XML. Each XML name matches its member name, except Label, which is read and written as "Name",
 * and Lls, which is written as "LLS".
 */
using System.Xml.Serialization;

namespace Configuration.Generator.Conventions.Conventions
{
    [System.Serializable]
    public enum ControlType
    {
        [XmlEnum(Name = "Automatic")]
        Automatic,
        [XmlEnum(Name = "Name")]
        Label,
        [XmlEnum(Name = "TextBox")]
        TextBox,
        [XmlEnum(Name = "IntegerUpDown")]
        IntegerUpDown,
        [XmlEnum(Name = "DoubleUpDown")]
        DoubleUpDown,
        [XmlEnum(Name = "StateSwitch")]
        StateSwitch,
        [XmlEnum(Name = "StateSwitchMasked")]
        StateSwitchMasked,
        [XmlEnum(Name = "DropDownList")]
        DropDownList,
        [XmlEnum(Name = "GroupBox")]
        GroupBox,
        [XmlEnum(Name = "DataGrid")]
        DataGrid,
        [XmlEnum(Name = "Series")]
        Series,
        [XmlEnum(Name = "List")]
        List,
        [XmlEnum(Name = "Button")]
        Button,
        [XmlEnum(Name = "Mac")]
        Mac,
        [XmlEnum(Name = "Pin")]
        Pin,
        [XmlEnum(Name = "LLS")]
        Lls,
        [XmlEnum(Name = "BitMask")]
        BitMask
    }
}
