/*
 * Holds the data of one project: its folder path, the definition model, the argument model built
 * on that definition model, and the chosen language. Clear resets the path and empties both models
 * but keeps the same model objects.
 */
using System;
using UC2CT.Model.Argument;
using UC2CT.Model.Definition;

namespace UC2CT.Model.Project {
    /// <summary>
    /// Beinhaltet Projektspezifische Daten.
    /// </summary>
    [Serializable()]
    public class ProjectInfo {
        /// <summary>
        /// The path is not serialized, so a deserialized project has no path until it is set again.
        /// </summary>
        [NonSerialized()]
        private string _projectPath;

        public string ProjectPath {
            get {
                return _projectPath;
            }
            set {
                _projectPath = value;
            }
        }

        public DefinitionModel DefinitionModel {
            get;
            set;
        }

        public ArgumentModel ArgumentModel {
            get;
            set;
        }

        /// <summary>
        /// Die ausgewählte Sprache der Anwendung.
        /// </summary>
        public string Language {
            get;
            set;
        }

        /// <summary>
        /// Initialisiert die Model-Daten.
        /// </summary>
        public ProjectInfo() {
            DefinitionModel = new DefinitionModel();
            // The argument model is constructed with this very DefinitionModel instance.
            ArgumentModel = new ArgumentModel(DefinitionModel);
        }

        /// <summary>
        /// Löscht alle Daten.
        /// </summary>
        public void Clear() {
            ProjectPath = null;
            if (DefinitionModel != null) {
                DefinitionModel.Clear();
            }
            if (ArgumentModel != null) {
                ArgumentModel.Clear();
            }
        }

        public void DeleteFromManager(ArgumentElement element) {
            ArgumentModel.DeleteFromManager(element);
        }
    }
}
