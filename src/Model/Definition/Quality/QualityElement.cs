/*
 * Describes one quality attribute with optional criteria and its child attributes. The children
 * are kept in a dictionary keyed by name, so adding a second child with the same name throws.
 * ToString writes the name and, when criteria are set, their text on the following lines.
 */
using System.Collections.Generic;

namespace UC2CT.Model.Definition.Quality {
    /// <summary>
    /// Beschreibt ein Attribut im Qualitätenmodell.
    /// </summary>
    [System.Serializable()]
    public class QualityDefinitionElement : IDefinitionElement {
        private readonly IDictionary<string, QualityDefinitionElement> _childAttributes = new Dictionary<string, QualityDefinitionElement>();

        public string Name { get; set; }

        public QualityCriteria Criteria { get; set; }

        public IEnumerable<QualityDefinitionElement> ChildAttributes => _childAttributes.Values;

        /// <summary>
        /// Fuegt ein Kindelement hinzu.
        /// </summary>
        public void AddChildAttribute(QualityDefinitionElement attribute) {
            _childAttributes.Add(attribute.Name, attribute);
        }

        /// <summary>
        /// String-Representation des Attributs.
        /// </summary>
        public override string ToString() {
            string prefix = Name;
            if (Criteria == null) {
                return prefix;
            }
            return prefix + "\n" + Criteria.ToString();
        }
    }
}
