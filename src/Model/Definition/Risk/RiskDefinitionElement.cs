/*
 * Describes one risk as a name plus a set of deviations keyed by their names. GetDescription lists
 * each deviation's description under the risk name, and IsDisplaceable compares two risks by their
 * deviation names.
 */
using System.Collections.Generic;
using System.Linq;

namespace UC2CT.Model.Definition.Risk {
    /// <summary>
    /// Beschreibt ein Risiko.
    /// </summary>
    [System.Serializable()]
    public class RiskDefinitionElement : IDefinitionElement {
        private readonly IDictionary<string, RiskDeviation> _deviations = new Dictionary<string, RiskDeviation>();

        public string Name { get; set; }

        public IEnumerable<RiskDeviation> Deviations => _deviations.Values;

        /// <summary>
        /// Fuegt eine Abweichung hinzu.
        /// </summary>
        public void AddDeviation(RiskDeviation deviation) {
            _deviations.Add(deviation.Name, deviation);
        }

        /// <summary>
        /// String-Representation des Risikos.
        /// </summary>
        public override string ToString() {
            return Name;
        }

        /// <summary>
        /// Liefert alle Daten zum Risiko
        /// </summary>
        public string GetDescription() {
            string text = Name;
            foreach (RiskDeviation deviation in _deviations.Values) {
                text += "\n- " + deviation.GetDescription();
            }
            return text;
        }

        /// <summary>
        /// Names are unique keys, so equal counts plus every name of the other risk being found
        /// here mean both hold the same set of names. For example, {x, y} against {y, x} gives
        /// true, {x, y} against {x, z} gives false, and null gives false.
        /// </summary>
        public bool IsDisplaceable(RiskDefinitionElement risk) {
            if(risk == null) {
                return false;
            }
            if (!(Deviations.Count() == risk.Deviations.Count())) {
                return false;
            }
            foreach(RiskDeviation deviation in risk.Deviations) {
                if (!_deviations.TryGetValue(deviation.Name, out RiskDeviation d)) {
                    return false;
                }
            }
            return true;
        }
    }
}
