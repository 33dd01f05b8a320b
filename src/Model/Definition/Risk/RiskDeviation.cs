using System.Collections.Generic;

namespace UC2CT.Model.Definition.Risk {
    /// <summary>
    /// Meint eine Abweichungsbeschreibung eines Risikos.
    /// </summary>
    [System.Serializable()]
    public class RiskDeviation : IDefinitionElement {
        private readonly IList<string> _items = new List<string>();

        public string Name { get; set; }

        /// <summary>
        /// Fuegt eine Beschreibung hinzu.
        /// </summary>
        public void AddItem(string item) {
            _items.Add(item);
        }

        /// <summary>
        /// Liefert die Beschreibung der Abweichung.
        /// </summary>
        public string GetDescription() {
            // Example: name "D" with items "a" and "b" gives "D\n- a\n- b". Unlike
            // QualityCriteria, there is no leading space and no indent.
            string text = Name;
            foreach (string item in _items) {
                text += ("\n- " + item);
            }
            return text;
        }

        /// <summary>
        /// String-Representation der Abweichung.
        /// </summary>
        public override string ToString() {
            return Name;
        }
    }
}
