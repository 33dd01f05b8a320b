/*
 * Bundles the architecture, quality and risk definitions and loads them from one folder, turning
 * any load error into a FormatException that names the failing file. Risk definitions can also be
 * reloaded on their own: ReloadRiskDefinition keeps a copy of the previous risks,
 * IsReplaceableRiskDefinition compares new risks against that copy, and PostReloadRiskDefinition
 * drops it. The comparison is therefore only usable between those two calls.
 */
using System;
using System.Linq;
using UC2CT.Model.Definition.Architecture;
using UC2CT.Model.Definition.Quality;
using UC2CT.Model.Definition.Risk;
using UC2CT.Properties;

namespace UC2CT.Model.Definition {
    /// <summary>
    /// Enthält die Informationen aus den Definitionsdateien.
    /// </summary>
    [Serializable()]
    public class DefinitionModel {
        /// <summary>
        /// The snapshot is left out of serialization, so a deserialized model starts without one.
        /// </summary>
        [NonSerialized()]
        private RiskDefinitionModel _oldRiskDefinitionModel;

        private readonly ArchitectureDefinitionModel _modelDefinitionModel = new ArchitectureDefinitionModel();
        private readonly QualityDefinitionModel _qualityDefinitionModel = new QualityDefinitionModel();
        private RiskDefinitionModel _riskDefinitionModel = new RiskDefinitionModel();

        public string DefinitionPath { get; set; }

        public ArchitectureDefinitionModel ModelDefinitionModel => _modelDefinitionModel;

        public QualityDefinitionModel QualityDefinitionModel => _qualityDefinitionModel;

        public RiskDefinitionModel RiskDefinitionModel => _riskDefinitionModel;

        /// <summary>
        /// Laedt die Daten aus den einzelnen Definitionsdateien.
        /// </summary>
        public void LoadDefinitions(string path) {
            // Loads run in a fixed order and stop at the first failure. Only the message text of
            // the cause is kept, placed after the file name and a colon.
            try {
                ModelDefinitionModel.LoadDefinition(path);
            } catch (Exception e) {
                throw new FormatException(Resources.FILE_MODEL_DEFINITION + ":" + e.Message);
            }
            try {
                QualityDefinitionModel.LoadDefinition(path);
            } catch (Exception e) {
                throw new FormatException(Resources.FILE_QUALITY_DEFINITION + ":" + e.Message);
            }
            try {
                RiskDefinitionModel.LoadDefinition(path);
            } catch (Exception e) {
                throw new FormatException(Resources.FILE_RISK_DEFINITION + ":" + e.Message);
            }
        }

        /// <summary>
        /// Löscht die im Model gehaltenen Daten aus den Definitionsdateien.
        /// </summary>
        public void Clear() {
            ModelDefinitionModel.Clear();
            QualityDefinitionModel.Clear();
            RiskDefinitionModel.Clear();
        }

        /// <summary>
        /// Lädt alle Risiko-Definitionen.
        /// </summary>
        public void ReloadRiskDefinition(string path) {
            // The copy gets its own dictionaries, so the Clear at the start of LoadDefinition
            // empties the live model but not the snapshot.
            _oldRiskDefinitionModel = new RiskDefinitionModel(_riskDefinitionModel);
            try {
                RiskDefinitionModel.LoadDefinition(path);
            } catch {
                // A file that does not load leaves the risk definition as it was.
                _riskDefinitionModel = _oldRiskDefinitionModel;
                throw;
            }
        }

        /// <summary>
        /// Wird nach dem Laden einer neuen Risiko-Definition aufgerufen.
        /// </summary>
        public void PostReloadRiskDefinition() {
            _oldRiskDefinitionModel = null;
        }

        /// <summary>
        /// Looks up the old risk by name, and an unknown name gives false. Otherwise the deviation
        /// names must match: old {a, b} against new {b, a} gives true, and against {a} gives false.
        /// </summary>
        public bool IsReplaceableRiskDefinition(RiskDefinitionElement risk) {
            RiskDefinitionElement oldRisk = _oldRiskDefinitionModel.Risks.Where(r => r.Name == risk.Name).FirstOrDefault();
            if (oldRisk == null) {
                return false;
            }
            return risk.IsDisplaceable(oldRisk);
        }
    }
}
