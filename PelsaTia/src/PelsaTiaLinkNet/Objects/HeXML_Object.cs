namespace PelsaTiaLinkNet.Objects
{
    // Gemeinsame Basis: der Name, den Baum und Protokoll zeigen
    public abstract class HeXML_Object
    {
        /// <summary>
        /// Used as the node text in the tree and after the kind in each report line.
        /// </summary>
        public string Description_Name { get; set; }
    }
}
