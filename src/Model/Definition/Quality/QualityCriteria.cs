using System.Collections.Generic;

namespace UC2CT.Model.Definition.Quality {
    /// <summary>
    /// Meint Qualitaetskriterien fuer Qualitaetsattribute
    /// </summary>
    [System.Serializable()]
    public class QualityCriteria {
        private readonly IList<string> m_Items = new List<string>();

        public string Name { get; set; }

        /// <summary>
        /// Fuegt ein Item der Kriterienliste hinzu.
        /// </summary>
        public void AddItem(string item) {
            m_Items.Add(item);
        }

        /// <summary>
        /// String-Representation der Kriterien.
        /// </summary>
        public override string ToString() {
            // The text starts with a space before the name, and each item goes on its own line
            // after two spaces and a dash. Example: name "A" with items "x" and "y" gives " A\n  -
            // x\n  - y".
            string text = " " + Name;
            foreach (string item in m_Items) {
                text += "\n  - " + item;
            }
            return text;
        }
    }
}
