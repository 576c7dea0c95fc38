using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Windows;
using System.Xml.XPath;

namespace NorbeRex.CommonLib
{
    public class RecoveryXml
    {
        #region Fields
        
        private XDocument schemas;
        private XDocument source;
        private XmlDocument schemasXml;
        private XmlDocument sourceXml;
        private bool _dictionaryEqual;
        /// <summary>
        /// Для хранения элементов при обходе дерева
        /// </summary>
        private XElement elmnt;
        private Dictionary<string, XElement> _schemasDict = new Dictionary<string, XElement>();
        private Dictionary<string, XElement> _sourceDict = new Dictionary<string, XElement>();
        
        #endregion
        #region .ctor

        public RecoveryXml(string xsdPath, string xmlPath)
        {
            try
            {
                var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null };
                // загружаем xsd файл в объект XDocument
                using (var reader = XmlReader.Create(xsdPath, readerSettings))
                    schemas = XDocument.Load(reader);
                // удаляем тег md5Hash из successful.xsd
                try
                {
                    schemas.XPathSelectElement("//md5Hash").Remove();
                }
                catch (Exception)
                {
                }
                // загружаем успешный созданый xml файл
                using (var reader = XmlReader.Create(xmlPath, readerSettings))
                    source = XDocument.Load(reader);
                // удаляем тег md5Hash из source.xml
                try
                {
                    source.XPathSelectElement("//md5Hash").Remove();
                }
                catch (Exception)
                {
                }

                // Теперь то же самое. Но используем класс XmlDocument. Причина тому, что классы типа XElement и XND блокирующие.
                // Поэтому в случае записи, мы его не будем использовать.

                schemasXml = new XmlDocument();
                schemasXml.XmlResolver = null;
                schemasXml.Load(xsdPath);
                if (schemasXml.SelectSingleNode("//md5Hash") != null)
                {
                    XmlNode removeNode = schemasXml.SelectSingleNode("//md5Hash");
                    removeNode.ParentNode.RemoveChild(removeNode);
                }

                sourceXml = new XmlDocument();
                sourceXml.XmlResolver = null;
                sourceXml.Load(xmlPath);
                if (sourceXml.SelectSingleNode("//md5Hash") != null)
                {
                    XmlNode removeNode = sourceXml.SelectSingleNode("//md5Hash");
                    removeNode.ParentNode.RemoveChild(removeNode);
                }

                // Создаем словарь и проходим по полям схемы Xml
                elmnt = (XElement)schemas.FirstNode;
                GetDictionaryXml("", _schemasDict);

                // Создаем словарь и проходим по полям
                elmnt = (XElement)source.FirstNode;
                GetDictionaryXml("", _sourceDict);

                _dictionaryEqual = _schemasDict.Keys.SequenceEqual(_sourceDict.Keys);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                MessageBox.Show(Application.Current.MainWindow, e.Message, "RecoveryXml!", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion

        #region Methods

        private void GetAbsentTags(String str, Dictionary<string, XElement> dict, Int32 num)
        {
            string num000 = "&" + num.ToString("D3");
            num++;

            string tmpStr = str + elmnt.Name.LocalName + num000;
            
            bool isContaintsKey = dict.ContainsKey(tmpStr);

            if (!isContaintsKey)
            {
                // Добавляем комментарий только к правильному файлу, в случае неудачного не добавляем.
                bool flg0 = !tmpStr.Contains("Res00");
                bool flg1 = !tmpStr.Contains("Res01");
                bool flg2 = !tmpStr.Contains("Res02");
                bool flg3 = !tmpStr.Contains("Res03");
                bool flg4 = !tmpStr.Contains("Res04");
                bool flg5 = !tmpStr.Contains("Res05");
                bool flg6 = !tmpStr.Contains("Res06");
                bool flg7 = !tmpStr.Contains("Res07");

                bool flag = flg0 & flg1 & flg2 & flg3 & flg4 & flg5 & flg6 & flg7;

                if (flag)
                {
                    dict.Add(tmpStr, elmnt);
                }
            }
            else
            {
                GetAbsentTags(str, dict, num);
            }
        }

        /// <summary>
        /// Получает список элементов и их позицию внутри родительского элемента
        /// </summary>
        /// <param name="dict">Словарь, в котором ключем выступает путь до поля со счетчиком повторений (то есть "NumberPbPorts>Port&amp;001" и "NumberPbPorts>Port&amp;002"
        /// - разные записи), а в качестве значения сам объект XElement. Таким образом мы соотносим существующие поля с путем до них. Это было сделано для того, чтобы
        /// сопоставить существующие элементы и элементы из схемы, и в случае если что-то меняется, автоматически добавить неактуальное поле.</param>
        private void GetDictionaryXml(String str, Dictionary<string, XElement> dict)
        {
            for (var tmp = (XNode)this.elmnt.FirstNode; tmp != null; tmp = tmp.NextNode)
            {
                if (tmp.NodeType == XmlNodeType.Element)
                {
                    this.elmnt = (XElement)tmp;

                    if (this.elmnt.LastNode != null && this.elmnt.LastNode.NodeType == XmlNodeType.Element)
                    {
                        string str0 = str + this.elmnt.Name.LocalName + ">";

                        GetDictionaryXml(str0, dict);
                    }
                    else
                    {
                        GetAbsentTags(str, dict, 1);
                    }
                }
            }

        }
        
        /// <summary>
        /// Предварительная сериализация Uscd.xml в объект класса Uscd.
        /// И сравнение файла схемы со считанным файлом из памяти.
        /// </summary>
        /// <returns>Восстановленный объект или null, если восстанавливать нечего</returns>
        public object GetSerialize(XmlSerializer xmlFormat)
        {
            if (_dictionaryEqual) return null;

            // Составляем путь до корневого элемента
            string tmpStr = "//" + source.Root.Name + "/";
            Int32 addedTags = 0;
            string stage = string.Empty;
            object dsrObj;

            foreach (KeyValuePair<string, XElement> schemaEntry in _schemasDict)
            {
                XElement value;

                if (!_sourceDict.TryGetValue(schemaEntry.Key, out value))
                {
                    // исключаем коментарии тега xml (tag0&001)
                    string[] tmpStr0 = schemaEntry.Key.Split('&');

                    // Пары ключей xsd пути(NumberPbPorts/Port)
                    try
                    {
                        string[] tmpStr1 = tmpStr0[0].Split('>');
                        stage = "e1";

                        // Если в Xml нет тега, то создаем его. НапТегимер: есть "NumberPbPorts/Port", нет тега "NumberPbPorts" или "Port".
                        if (sourceXml.SelectSingleNode(tmpStr + tmpStr1[0]) == null)
                        {
                            stage = "e2";
                            sourceXml.DocumentElement.AppendChild(sourceXml.CreateElement(tmpStr1[0]));
                            addedTags++;
                            Debug.Print(sourceXml.CreateElement(tmpStr1[0]).LocalName);
                        }

                        // Тег верхнего уровня без вложенного тега
                        if (tmpStr1.Length < 2) continue;

                        stage = "e3";
                        //<Port number="1">
                        XmlNode correctFile = sourceXml.SelectSingleNode(tmpStr + tmpStr1[0] + "/" + tmpStr1[1]);

                        if (correctFile == null)
                        {
                            XmlNode importNode = schemasXml.GetElementsByTagName(tmpStr1[1])[0]; // Вроде работает, но пердпологаем что это не сработает 
                            // если попадется данные типа "<Port number="1"><Port number="2">"
                            stage = "e4";
                            XmlNode tmpNode = sourceXml.ImportNode(importNode, true);
                            stage = "e5";
                            correctFile = sourceXml.SelectSingleNode(tmpStr + tmpStr1[0]);
                            stage = "e6";
                            correctFile.AppendChild(tmpNode);
                            addedTags++;
                            Debug.Print(tmpNode.LocalName);
                        }
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(Application.Current.MainWindow, "???[" + stage + "] " + e.Message, "GetSerialize!!!", MessageBoxButton.OK, MessageBoxImage.Error);
                        return null;
                    }
                }
            }
            if (addedTags == 0) return null;

            // Сериализуем восстановленный Xml
            dsrObj = null;

            // Записываем измененный документ Xml в строку.
            using (StringWriter textWriter = new StringWriter())
            {
                using (var xmlWriter = new XmlTextWriter(textWriter))
                {
                    // записываем содержимое документа с помощью метода WriteTo
                    sourceXml.WriteTo(xmlWriter);
                    var tmp = textWriter.ToString();

                    // Десериализуем Xml обратно в объект
                    using (TextReader txtRead = new StringReader(tmp))
                    {
                        dsrObj = xmlFormat.Deserialize(txtRead);
                    }
                }
            }
            return dsrObj;
        }
        #endregion
    }
}
