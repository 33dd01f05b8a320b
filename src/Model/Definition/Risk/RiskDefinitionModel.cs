/*
 * Holds the risks and deviations read from the risk definition XML file in a folder, each keyed by
 * name. LoadDefinition first empties both maps and reads all deviations with their items. It then
 * reads all risks, resolving each deviation-ref against the deviations already read. Format errors
 * throw a FormatException, and the copy constructor lets a caller keep the previous content while
 * a new file loads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using UC2CT.Properties;

namespace UC2CT.Model.Definition.Risk {
    /// <summary>
    /// Metamodell-Definition zur Risikobeschreibung.
    /// </summary>
    [Serializable()]
    public class RiskDefinitionModel {
        private IDictionary<string, RiskDefinitionElement> _risks = new Dictionary<string, RiskDefinitionElement>();
        private IDictionary<string, RiskDeviation> _deviations = new Dictionary<string, RiskDeviation>();

        public IEnumerable<RiskDefinitionElement> Risks => _risks.Values;

        public IEnumerable<RiskDeviation> Deviations => _deviations.Values;

        public RiskDefinitionModel() {
        }

        /// <summary>
        /// Copies the dictionaries but not the risk and deviation objects, so later Clear or Add
        /// calls on either model do not touch the other.
        /// </summary>
        public RiskDefinitionModel(RiskDefinitionModel riskDefinitionModel) {
            _risks = new Dictionary<string, RiskDefinitionElement>(riskDefinitionModel._risks);
            _deviations = new Dictionary<string, RiskDeviation>(riskDefinitionModel._deviations);
        }

        /// <summary>
        /// Laedt die Risikobeschreibungen aus einer XML-Datei.
        /// </summary>
        public void LoadDefinition(string path) {
            // Because the maps are cleared first, a failed load leaves this model empty or partly
            // filled.
            Clear();
            string filePath = Path.Combine(path, Resources.FILE_RISK_DEFINITION);
            XElement element;
            using (XmlReader reader = XmlReader.Create(filePath, new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null })) {
                element = XElement.Load(reader);
            }
            FormatAssert(element.Name == "riskDefinition");
            IEnumerable<XElement> deviations = element.Elements("deviations");
            // Deviation elements from every deviations container are read, all of them before any
            // risk, so their order in the file does not matter.
            foreach (XElement sub in deviations.Elements("deviation")) {
                var deviation = new RiskDeviation { Name = sub.Attribute("name").Value };
                // A repeated deviation or risk name makes Add throw.
                _deviations.Add(deviation.Name, deviation);
                XElement list = sub.Element("list");
                if (list == null) {
                    continue;
                }
                foreach (XElement item in list.Elements("item")) {
                    deviation.AddItem(item.Value);
                }
            }
            IEnumerable<XElement> risks = element.Elements("risks");
            foreach (XElement sub in risks.Elements("risk")) {
                var risk = new RiskDefinitionElement { Name = sub.Attribute("name").Value };
                _risks.Add(risk.Name, risk);
                XElement structElement = sub.Element("struct");
                if (structElement == null) {
                    continue;
                }
                foreach (XElement item in structElement.Elements("deviation-ref")) {
                    // A reference to an undefined deviation fails the format check.
                    FormatAssert(_deviations.TryGetValue(item.Value, out RiskDeviation deviation));
                    risk.AddDeviation(deviation);
                }
            }
        }

        /// <summary>
        /// Überprüft das Format der Definitionsdatei.
        /// </summary>
        private void FormatAssert(bool assertion) {
            if (!assertion) throw new FormatException(Resources.ERR_RISK_DEFINITION_FILE);
        }

        /// <summary>
        /// Löscht alle Daten.
        /// </summary>
        public void Clear() {
            _risks.Clear();
            _deviations.Clear();
        }

        /// <summary>
        /// Scans the values by name and returns null when none matches.
        /// </summary>
        public RiskDefinitionElement GetRisk(String name) {
            return _risks.Values.FirstOrDefault(r => r.Name == name);
        }
    }
}
