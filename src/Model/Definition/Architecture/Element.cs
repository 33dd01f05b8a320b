/*
 * Defines the serializable element hierarchy of the architecture definition: every element carries
 * a Name, instances add a ModelType and an Id, and relation instances also hold the Ids of their
 * two ends. SystemModel, NodeInstance, ModelType and RelationType add no members of their own.
 */
using System;

namespace UC2CT.Model.Definition.Architecture {
    /// <summary>
    /// Basisklasse fuer Systemmodell-Elemente.
    /// </summary>
    [Serializable()]
    public abstract class ArchitecturDefinitionElement : IDefinitionElement {
        public string Name { get; set; }
    }

    [Serializable()]
    public abstract class ModelInstance : ArchitecturDefinitionElement {
        public ModelType Type { get; set; }

        public String Id { get; set; }
    }

    [Serializable()]
    public class SystemModel : ArchitecturDefinitionElement {
    }

    [Serializable()]
    public abstract class ModelType : ArchitecturDefinitionElement {
    }

    /// <summary>
    /// Laufzeitexemplar eines Knotens.
    /// </summary>
    [Serializable()]
    public class NodeInstance : ModelInstance {
    }

    /// <summary>
    /// Laufzeitexemplar einer Kante.
    /// </summary>
    [Serializable()]
    public class RelationInstance : ModelInstance {
        /// <summary>
        /// Both ends are stored as plain Id strings; nothing here checks them against an existing
        /// instance.
        /// </summary>
        public string SourceId { get; set; }
        public string TargetId { get; set; }
    }

    /// <summary>
    /// Beschreibung eines Kantentyps.
    /// </summary>
    [Serializable()]
    public class RelationType : ModelType {
    }
}
