/*
 * Reads the quality attribute tree from the quality definition XML file in a given folder.
 * LoadDefinition makes two passes over the attribute elements. The first creates one element per
 * name with its optional criteria and marks the root. The second links the children listed under
 * struct by name, so a reference may point to an attribute defined later in the file. Broken
 * format rules throw a FormatException, and GetQualityAttributeLayerCount measures the depth of
 * the tree below RootQualityAttribute.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using UC2CT.Properties;

namespace UC2CT.Model.Definition.Quality {
    /// <summary>
    /// Metamodell-Definition zur Qualitätenbeschreibung.
    /// </summary>
    [Serializable()]
    public class QualityDefinitionModel {
        /// <summary>
        /// Eigenschafte für die Qualitätsansaätze.
        /// </summary>
        public QualityDefinitionElement RootQualityAttribute {
            get;
            set;
        }

        /// <summary>
        /// Laedt die Qualitaetsansaetze aus einer XML-Datei.
        /// </summary>
        public void LoadDefinition(string path) {
            string filePath = Path.Combine(path, Resources.FILE_QUALITY_DEFINITION);
            XElement element;
            // The DTD is parsed, but with no resolver set no external resource is loaded.
            using (XmlReader reader = XmlReader.Create(filePath, new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null })) {
                element = XElement.Load(reader);
            }
            FormatAssert(element.Name == "qualityDefinition");
            // This query is run again by the second pass, so both passes see the same elements.
            IEnumerable<XElement> sub = element.Elements("attribute");
            IDictionary<string, QualityDefinitionElement> qualityDefinitionElements = new Dictionary<string, QualityDefinitionElement>();
            foreach (XElement st in sub) {
                var attribute = new QualityDefinitionElement {
                    Name = st.Attribute("name").Value
                };
                // A repeated name makes Add throw, and a missing name attribute fails before that.
                qualityDefinitionElements.Add(attribute.Name, attribute);

                // setze root, falls erforderlich
                XAttribute rootAttribute = st.Attribute("root");
                // Only the text true or false, in any letter case, is accepted. If several
                // attributes are marked, the last one wins; if none is marked, the previous root
                // stays.
                if (rootAttribute != null && bool.Parse(st.Attribute("root").Value)) {
                    RootQualityAttribute = attribute;
                }

                // Only the first criteria element is read; without one, Criteria stays null.
                XElement criteria = st.Element("criteria");
                if (criteria == null) {
                    continue;
                }
                var criteriaHolder = new QualityCriteria {
                    Name = criteria.Attribute("name").Value
                };
                attribute.Criteria = criteriaHolder;
                XElement list = criteria.Element("list");
                if (list == null) {
                    continue;
                }
                foreach (XElement item in list.Elements("item")) {
                    criteriaHolder.AddItem(item.Value);
                }
            }
            foreach (XElement st in sub) {
                string name = st.Attribute("name").Value;
                FormatAssert(qualityDefinitionElements.TryGetValue(name, out QualityDefinitionElement prop));
                XElement structElement = st.Element("struct");
                if (structElement == null) {
                    continue;
                }
                foreach (XElement item in structElement.Elements("attribute-ref")) {
                    // A reference to an unknown name fails the format check, and naming the same
                    // child twice makes AddChildAttribute throw.
                    FormatAssert(qualityDefinitionElements.TryGetValue(item.Value, out QualityDefinitionElement ch));
                    prop.AddChildAttribute(ch);
                }
            }
        }

        /// <summary>
        /// Needs RootQualityAttribute to be set. Counts the levels on the deepest path: a root with
        /// child A, where A has child B, gives 2, and a root without children gives 0.
        /// </summary>
        public int GetQualityAttributeLayerCount() {
            return GetQualityAttributeLayerCount(RootQualityAttribute, 0);
        }

        private int GetQualityAttributeLayerCount(QualityDefinitionElement attribute, int count) {
            if (!attribute.ChildAttributes.Any()) {
                return count;
            } else {
                // Each level that has children adds one, and the deepest branch wins; leaves
                // return the count passed in.
                count++;
                int m = 0;
                foreach (QualityDefinitionElement qAttribute in attribute.ChildAttributes) {
                    int k = GetQualityAttributeLayerCount(qAttribute, count);
                    if (k > m) {
                        m = k;
                    }
                }
                return m;
            }
        }

        /// <summary>
        /// Überprüft das Format der Definitionsdatei.
        /// </summary>
        private void FormatAssert(bool assertion) {
            if (!assertion) throw new FormatException(Resources.ERR_QUALITY_DEFINITION_FILE);
        }

        /// <summary>
        /// Löscht alle Daten.
        /// </summary>
        public void Clear() {
            RootQualityAttribute = null;
        }
    }
}
