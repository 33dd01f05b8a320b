/*
 * Writes an argument tree as an XMI document in the argumentation namespace. Export creates the
 * root element and walks the tree depth-first from the given element. Each node and each relation
 * becomes a flat argumentElement child of that root, and each relation is written just before the
 * node it leads to. The root element is kept in a field shared by all steps, so Document reflects
 * only the latest Export.
 */
using System.Linq;
using System.Xml.Linq;
using UC2CT.Model.Argument;

namespace UC2CT.Service {
    /// <summary>
    /// Klasse zum generieren einer XMI-Datei aus Elementen.
    /// </summary>
    public class XMIExporter {
        /// <summary>
        /// These namespaces give the ARM, xmi and xsi prefixes declared on the root element, and
        /// the xsi:type values name ARM types.
        /// </summary>
        public static XNamespace nsXmi = "http://www.omg.org/XMI";
        public static XNamespace nsXsi = "http://www.w3.org/2001/XMLSchema-instance";
        public static XNamespace nsArm = "http://schema.omg.org/SACM/1.0/Argumentation";

        private XElement m_Root;

        public XDocument Document => m_Root.Document;

        /// <summary>
        /// Generiert einer XMI-Datei aus angegebenen Elementen.
        /// </summary>
        public XDocument Export(ArgumentElement root) {
            var document = new XDocument(new XDeclaration("1.0", "utf-8", "no"));
            // The root takes its id from the model element's name and its xmi:id from that
            // element's hash code, while content and description stay empty.
            m_Root = new XElement(nsArm + "Argumentation",
                new XAttribute("content", ""),
                new XAttribute("description", ""),
                new XAttribute("id", root.ModelElement.Name),
                new XAttribute(nsXmi + "id", root.ModelElement.GetHashCode()),
                new XAttribute(XNamespace.Xmlns + "ARM", nsArm),
                new XAttribute(XNamespace.Xmlns + "xmi", nsXmi),
                new XAttribute(XNamespace.Xmlns + "xsi", nsXsi),
                new XAttribute(nsXmi + "version", "2.0"));
            document.Add(m_Root);

            // The root is already attached to the document, so every element added below lands in
            // the returned document.
            ExportElement(root);

            return document;
        }

        /// <summary>
        /// Fügt ein ArgumentElement in das XML dokument ein.
        /// </summary>
        private void ExportElement(ArgumentElement element) {
            // Dispatches by runtime type; any other element type throws NotSupportedException and
            // leaves the export unfinished.
            if (element is Claim) {
                ExportClaim((Claim)element);
            } else if (element is Strategy) {
                ExportStrategy((Strategy)element);
            } else if (element is Context) {
                ExportContext((Context)element);
            } else if (element is Evidence) {
                ExportEvidence((Evidence)element);
            } else {
                throw new System.NotSupportedException();
            }

            // The element is written before its relations, and each relation recurses into its
            // target.
            foreach (Relation relation in element.Relations) {
                ExportRelation(relation);
            }
        }

        /// <summary>
        /// Fügt ein Claim Element in das XML dokument ein.
        /// </summary>
        private void ExportClaim(Claim claim) {
            var xElement = new XElement("argumentElement",
                new XAttribute("content", claim.Content),
                new XAttribute("description", ""),
                new XAttribute("id", claim.Id),
                new XAttribute(nsXmi + "id", claim.ObjectId),
                new XAttribute("toBeSupported", ""),
                new XAttribute("assumed", ""),
                new XAttribute(nsXsi + "type", "ARM:Claim"));
            m_Root.Add(xElement);
        }

        /// <summary>
        /// Fügt ein Strategy Element in das XML dokument ein.
        /// </summary>
        private void ExportStrategy(Strategy strategy) {
            var xElement = new XElement("argumentElement",
                new XAttribute("content", strategy.Content),
                new XAttribute("description", ""),
                new XAttribute("id", strategy.Id),
                new XAttribute(nsXmi + "id", strategy.ObjectId),
                new XAttribute(nsXsi + "type", "ARM:ArgumentReasoning"));

            // Lists the ObjectIds of relations leading to claims, separated by spaces. Two such
            // relations with ids r1 and r2 give "r1 r2", and none gives an empty string.
            string describedInference = "";
            foreach (Relation rel in strategy.Relations.Where(rel => rel.Target is Claim)) {
                if (describedInference != "") {
                    describedInference += " ";
                }
                describedInference += rel.ObjectId;
            }
            var attribute = new XAttribute("describedInference", describedInference);
            xElement.Add(attribute);

            m_Root.Add(xElement);
        }

        /// <summary>
        /// Fügt ein Context Element in das XML dokument ein.
        /// </summary>
        private void ExportContext(Context context) {
            var xElement = new XElement("argumentElement",
                new XAttribute("content", context.Content),
                new XAttribute("description", ""),
                new XAttribute("id", context.Id),
                new XAttribute(nsXmi + "id", context.ObjectId),
                new XAttribute(nsXsi + "type", "ARM:InformationElement"),
                new XAttribute("url", ""));
            m_Root.Add(xElement);
        }

        /// <summary>
        /// Fügt ein Evidence Element in das XML dokument ein.
        /// </summary>
        private void ExportEvidence(Evidence evidence) {
            var xElement = new XElement("argumentElement",
                new XAttribute("content", evidence.Content),
                new XAttribute("description", ""),
                new XAttribute("id", evidence.Id),
                new XAttribute(nsXmi + "id", evidence.ObjectId),
                new XAttribute(nsXsi + "type", "ARM:InformationElement"),
                new XAttribute("url", ""));
            m_Root.Add(xElement);
        }

        /// <summary>
        /// Fügt ein Relation Element zwischen die jeweiligen Elemente im XML dokument ein.
        /// </summary>
        private void ExportRelation(Relation relation) {
            // A relation to a strategy produces no relation element; the exporter goes straight on
            // to the strategy.
            if (relation.Target is Strategy) {
                ExportElement(relation.Target);
            } else {
                // A target of any other type leaves type, source and target as empty strings.
                string type = "";
                string source_ID = "";
                string target_ID = "";
                // Context and evidence links point from the target node to the relation's source,
                // so source and target are swapped relative to the relation.
                if (relation.Target is Context) {
                    type = "ARM:AssertedContext";
                    source_ID = relation.Target.ObjectId;
                    target_ID = relation.Source.ObjectId;
                } else if (relation.Target is Claim) {
                    // For a claim, the link runs from that claim to its Parent rather than to the
                    // relation's source.
                    type = "ARM:AssertedInference";
                    source_ID = relation.Target.ObjectId;
                    target_ID = relation.Target.Parent.ObjectId;
                } else if (relation.Target is Evidence) {
                    type = "ARM:AssertedEvidence";
                    source_ID = relation.Target.ObjectId;
                    target_ID = relation.Source.ObjectId;
                }

                var xElement = new XElement("argumentElement",
                    new XAttribute("content", relation.Content),
                    new XAttribute("description", ""),
                    new XAttribute("id", ""),
                    new XAttribute(nsXmi + "id", relation.ObjectId),
                    new XAttribute(nsXsi + "type", type),
                    new XAttribute("source", source_ID),
                    new XAttribute("target", target_ID));
                m_Root.Add(xElement);
                // The target follows its relation element in the output and then exports its own
                // relations in turn.
                ExportElement(relation.Target);
            }
        }
    }
}
