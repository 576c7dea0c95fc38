/*
 * Stores a mod.9 configuration in the mod.5 base slots and reads and writes itself as XML by hand.
 * CreateLun11m5Configuration puts a Lun11m9Configuration in the base slot, and CreateConfiguration
 * then lays mod.9 defaults over the mod.5 ones. CloneMonRs copies the mod.9-only fields into the
 * original proxy. WriteXml emits a fixed sequence of child elements, while ReadXml accepts them in
 * any order by element name.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using NorbeRex.Lun11Mod5.Model;

namespace NorbeRex.Lun11Mod9.Model
{
    /// <summary>
    /// Прокси конфигурации LUN-11 мод.9. Файл .xlf - XML этой прокси: свойства Configuration и AdditionalConfiguration
    /// мод.9 скрывают одноимённые поля мод.5, поэтому XML пишется и читается по частям (IXmlSerializable)
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class Lun11m9ConfigurationProxy : BaseLun11m9ConfigurationProxy, IXmlSerializable
    {
        /// <summary>
        /// Конфигурация мод.9; хранится в поле Configuration мод.5, которое читают страницы мод.5
        /// </summary>
        public new Lun11m9Configuration Configuration
        {
            // The as-cast yields null when the base slot holds a plain mod.5 configuration.
            get { return base.Configuration as Lun11m9Configuration; }
            set { base.Configuration = value; }
        }

        public new AdditionalLun11m9Configuration AdditionalConfiguration
        {
            // Both directions pass through the implicit operators, which carry only GroupPass.
            get { return base.AdditionalConfiguration; }
            set { base.AdditionalConfiguration = value; }
        }

        public GroupPasswords Lun11m9GroupPasswords
        {
            get { return Lun11m5GroupPasswords; }
            set { Lun11m5GroupPasswords = value; }
        }

        protected override void CreateOriginalModel()
        {
            // Creates the original proxy only when none exists, so repeated calls keep the same
            // instance and its contents.
            OriginalLunConfigurationProxy = OriginalLunConfigurationProxy ?? (OriginalLunConfigurationProxy = new Lun11m9ConfigurationProxy());
        }

        protected override void CreateLun11m5Configuration()
        {
            base.Configuration = new Lun11m9Configuration();
        }

        protected override void CreateConfiguration()
        {
            // The mod.5 defaults run first; the assignments below come after, so they win over
            // anything the base step set.
            base.CreateConfiguration();

            var configuration = Configuration;
            if (configuration == null)
                return;

            //Extended Fire (пороги мод.9)
            configuration.ExtendedFireLineLevels_EOL2NC = new ushort[] { 1528, 2365, 2487, 2691 };
            configuration.ExtendedFireLineLevels_EOL2NO = new ushort[] { 818, 1821, 2205, 2569 };

            // Arrays are allocated at the marshalled lengths, so their sizes match the ByValArray
            // SizeConst of the structure.
            configuration.SIA_acct = new char[Lun11m9Configuration.SiaAcctLengthConst];
            configuration.SIA_key = new byte[Lun11m9Configuration.SiaKeyLengthConst];
            configuration.Res03 = 0xFF;
        }

        public override void CloneMonRs()
        {
            Lun11m9ConfigurationProxy newOne = OriginalLunConfigurationProxy as Lun11m9ConfigurationProxy;
            // Nothing is copied when the original proxy is not a mod.9 proxy.
            if (newOne == null) return;

            newOne.Configuration.MonRs485 = Configuration.MonRs485;
            if (Configuration.SIA_acct != null)
                newOne.Configuration.SIA_acct = (char[])Configuration.SIA_acct.Clone();
            if (Configuration.SIA_key != null)
                newOne.Configuration.SIA_key = (byte[])Configuration.SIA_key.Clone();
        }

        #region Xml

        /// <summary>
        /// Each serializer is built once per type; its root name must match both a case label in
        /// ReadXml and the element WriteXml produces, or the element is skipped on reading.
        /// </summary>
        private static readonly XmlSerializer ConfigurationSerializer =
            new XmlSerializer(typeof(Lun11m9Configuration), new XmlRootAttribute("Configuration"));
        private static readonly XmlSerializer AdditionalSerializer =
            new XmlSerializer(typeof(AdditionalLun11m5Configuration), new XmlRootAttribute("AdditionalConfiguration"));
        private static readonly XmlSerializer UserPassTowSerializer =
            new XmlSerializer(typeof(UserPass2Config), new XmlRootAttribute("UserPassTowConfig"));
        private static readonly XmlSerializer GroupPasswordsSerializer =
            new XmlSerializer(typeof(GroupPasswords), new XmlRootAttribute("Lun11m9GroupPasswords"));

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            // An empty wrapper element is consumed and every property keeps its current value.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            reader.ReadStartElement();
            reader.MoveToContent();
            // Children are dispatched by local name, so their order is free, unknown ones are
            // skipped and missing ones leave the current values; MoveToContent after each child
            // steps over whitespace and comments.
            while (reader.NodeType == XmlNodeType.Element)
            {
                switch (reader.LocalName)
                {
                    case "DeviceId":
                        DeviceId = reader.ReadElementContentAsInt();
                        break;
                    case "Version":
                        Version = reader.ReadElementContentAsString();
                        break;
                    case "BootVersion":
                        BootVersion = reader.ReadElementContentAsInt();
                        break;
                    case "Configuration":
                        // Deserialize consumes the whole element including its end tag, leaving
                        // the reader on the next sibling.
                        Configuration = (Lun11m9Configuration)ConfigurationSerializer.Deserialize(reader);
                        break;
                    case "AdditionalConfiguration":
                        base.AdditionalConfiguration = (AdditionalLun11m5Configuration)AdditionalSerializer.Deserialize(reader);
                        break;
                    case "UserPassTowConfig":
                        UserPassTowConfig = (UserPass2Config)UserPassTowSerializer.Deserialize(reader);
                        break;
                    case "Lun11m9GroupPasswords":
                        Lun11m5GroupPasswords = (GroupPasswords)GroupPasswordsSerializer.Deserialize(reader);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
                reader.MoveToContent();
            }
            // Consumes the wrapper's closing tag, so the caller's reader continues after it.
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            var noNamespaces = new XmlSerializerNamespaces();
            // An empty prefix-to-namespace map stops XmlSerializer from adding xsi and xsd
            // namespace declarations to each child element.
            noNamespaces.Add(string.Empty, string.Empty);

            writer.WriteElementString("DeviceId", XmlConvert.ToString(DeviceId));
            // A null Version is left out; ReadXml then keeps whatever Version the reading proxy
            // already has.
            if (Version != null)
                writer.WriteElementString("Version", Version);
            writer.WriteElementString("BootVersion", XmlConvert.ToString(BootVersion));
            ConfigurationSerializer.Serialize(writer, Configuration, noNamespaces);
            AdditionalSerializer.Serialize(writer, base.AdditionalConfiguration, noNamespaces);
            UserPassTowSerializer.Serialize(writer, UserPassTowConfig, noNamespaces);
            GroupPasswordsSerializer.Serialize(writer, Lun11m5GroupPasswords, noNamespaces);
        }

        #endregion
    }
}
