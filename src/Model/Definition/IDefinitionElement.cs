namespace UC2CT.Model.Definition {
    /// <summary>
    /// Gemeinsame Schnittstelle der Elemente aus den Definitionsdateien.
    /// </summary>
    public interface IDefinitionElement {
        /// <summary>
        /// Has a setter too, so an element can be renamed after creation.
        /// </summary>
        string Name { get; set; }
    }
}
