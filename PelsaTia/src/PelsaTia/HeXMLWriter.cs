/*
 * Builds a LandXML document in memory from DataSet tables, typed point lists and name lists, and
 * then saves it to a file. The one-argument constructor creates the XML declaration and the
 * LandXML root, which most methods look up with document["LandXML"] to append their sections.
 * AddNodeHeXML adds an extension element held in HexaNode; the HeXML methods fill it, so it must
 * be called before them. addAlignmentsHeXML keeps its Alignments element in m_Alignments for the
 * corridor overload of AddRRStringLineLayers, and the cross-section, profile, layer and renaming
 * methods search alignments already in the document, so they must run after the alignment methods.
 * Write saves the result and FreeMem releases it.
 */
namespace PelsaTia
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Xml;

    /// <summary>
    /// Holds one XmlDocument plus two cached element references, and grows the tree by appending
    /// new elements on each call. Nothing here removes or merges earlier output except
    /// removeAlignment and the renaming pass, so calling an Add method twice writes its section
    /// twice.
    /// </summary>
    public class HeXMLWriter
    {
        /// <summary>
        /// Target path handed to XmlDocument.Save in Write. Both constructors set it, and Write is
        /// the only method that reads it.
        /// </summary>
        public string fileName;
        /// <summary>
        /// The DOM that every method builds into and every search walks. It is public, so callers
        /// can pass a document to the second constructor or inspect it. FreeMem sets it to null,
        /// after which any other method fails with a NullReferenceException.
        /// </summary>
        public XmlDocument document;
        /// <summary>
        /// The extension element created by AddNodeHeXML. AddNetPointsHeXML, AddPointsHeXML,
        /// AddPointGroupsHeXML, AddParcelsHeXML and addAlignmentsHeXML append to it without a null
        /// check. It is only assigned in AddNodeHeXML, so a writer made with the document
        /// constructor needs that call first as well.
        /// </summary>
        private XmlNode HexaNode;
        public string projectName;
        /// <summary>
        /// Backing field for AppName. The setter stores the assigned value here, but the XML it
        /// writes uses fixed literals for the application name.
        /// </summary>
        public string appName;
        /// <summary>
        /// The Alignments element that addAlignmentsHeXML creates on its first DataSet. The DataSet
        /// overload of AddRRStringLineLayers attaches its RRStringLineLayers block only when this
        /// is non-null, so addAlignmentsHeXML must run before that overload.
        /// </summary>
        private XmlNode m_Alignments;

        public string AppName
        {
            get
            {
                return this.appName;
            }
            // Each assignment appends a new Application element (with one Author child) to the
            // LandXML root, so assigning twice leaves two Application elements. The root must
            // already exist, which the one-argument constructor guarantees.
            set
            {
                this.appName = value;
                // The name, desc, manufacturer and manufacturerURL attributes are fixed literals.
                // None of them come from the assigned value.
                XmlNode newChild = this.document.CreateNode(XmlNodeType.Element, "Application", "");
                XmlAttribute node = this.document.CreateAttribute("name");
                node.Value = "PelsaTia Link";
                newChild.Attributes.Append(node);
                node = this.document.CreateAttribute("desc");
                node.Value = "";
                newChild.Attributes.Append(node);
                node = this.document.CreateAttribute("manufacturer");
                node.Value = "Example Instruments Ltd";
                newChild.Attributes.Append(node);
                node = this.document.CreateAttribute("manufacturerURL");
                node.Value = "www.vendor.example";
                newChild.Attributes.Append(node);
                node = this.document.CreateAttribute("version");
                node.Value = "";
                // The version attribute is the executing assembly's four-part version string, so
                // it follows whatever assembly contains this class. The empty value set just
                // before it is overwritten.
                node.Value = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                newChild.Attributes.Append(node);
                XmlNode authorNode = this.document.CreateNode(XmlNodeType.Element, "Author", "");
                node = this.document.CreateAttribute("company");
                node.Value = "Example Instruments Ltd";
                authorNode.Attributes.Append(node);
                node = this.document.CreateAttribute("companyURL");
                node.Value = "www.vendor.example";
                authorNode.Attributes.Append(node);
                node = this.document.CreateAttribute("timeStamp");
                // Each part is padded to at least two digits with "D2", and the result is used as
                // a format string with no arguments, so it passes through unchanged. For example,
                // month 7 becomes "07" and day 3 becomes "03"; the year keeps all its digits.
                string dateText = string.Format(DateTime.Now.Year.ToString("D2"), new object[0]) + "-" + string.Format(DateTime.Now.Month.ToString("D2"), new object[0]) + "-" + string.Format(DateTime.Now.Day.ToString("D2"), new object[0]);
                // DateTime.Hour runs from 0 to 23, so the time is on a 24-hour clock; for example,
                // 9:05:02 in the morning becomes "09:05:02".
                string timeText = string.Format(DateTime.Now.Hour.ToString("D2"), new object[0]) + ":" + string.Format(DateTime.Now.Minute.ToString("D2"), new object[0]) + ":" + string.Format(DateTime.Now.Second.ToString("D2"), new object[0]);
                // The date and time are joined with "T" to give a timestamp in the ISO 8601
                // combined form, without a time zone offset.
                node.Value = dateText + "T" + timeText;
                authorNode.Attributes.Append(node);
                newChild.AppendChild(authorNode);
                // Appending to document["LandXML"] puts the Application element after whatever
                // root sections already exist. Its position among the sections therefore follows
                // the order in which the caller sets AppName and calls the Add methods.
                this.document["LandXML"].AppendChild(newChild);
            }
        }

        /// <summary>
        /// Creates the extension element that the HeXML methods fill, gives it a CoordinateSystem
        /// with a placeholder ellipsoid, and appends it to the LandXML root. The element is stored
        /// in HexaNode for later methods, so this call must come before any of them. Calling it
        /// again creates and attaches a second extension element and repoints HexaNode to the new
        /// one.
        /// </summary>
        public void AddNodeHeXML()
        {
            this.HexaNode = this.document.CreateNode(XmlNodeType.Element, "HexagonLandXML", "");
            // The default-namespace declaration and the schema location are added as plain
            // attributes, while the element itself is created with an empty namespace URI. The
            // names used by the searches in this class (Name.Equals, SelectNodes) therefore stay
            // unprefixed.
            XmlAttribute node = this.document.CreateAttribute("xmlns");
            node.Value = "http://xml.hexagon.com/schema/HeXML-1.3";
            this.HexaNode.Attributes.Append(node);
            node = this.document.CreateAttribute("xsi", "schemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
            node.Value = "http://xml.hexagon.com/schema/HeXML-1.3 http://xml.hexagon.com/schema/HeXML-1.3.xsd";
            this.HexaNode.Attributes.Append(node);
            // A prefixed declaration binds "landxml" to the LandXML namespace inside the extension
            // element.
            node = this.document.CreateAttribute("xmlns:landxml");
            node.Value = "http://www.landxml.org/schema/LandXML-1.2";
            this.HexaNode.Attributes.Append(node);
            // The coordinate system and ellipsoid are both named "None", and the axis and
            // flattening values are fixed strings. No input to this method changes them.
            XmlNode newChild = this.document.CreateNode(XmlNodeType.Element, "CoordinateSystem", "");
            node = this.document.CreateAttribute("name");
            node.Value = "None";
            newChild.Attributes.Append(node);
            XmlNode ellipsoidNode = this.document.CreateNode(XmlNodeType.Element, "Ellipsoid", "");
            node = this.document.CreateAttribute("name");
            node.Value = "None";
            ellipsoidNode.Attributes.Append(node);
            node = this.document.CreateAttribute("SemiMajorAxis");
            node.Value = "0.000000";
            ellipsoidNode.Attributes.Append(node);
            node = this.document.CreateAttribute("ReciprocFlattening");
            node.Value = "270.000000";
            ellipsoidNode.Attributes.Append(node);
            newChild.AppendChild(ellipsoidNode);
            this.HexaNode.AppendChild(newChild);
            // The extension element is appended to the root at this point.
            // AddRRStringLineLayers(List<string>, ...) walks root children in order, so root-level
            // Alignments added later come after this element in the document.
            this.document["LandXML"].AppendChild(this.HexaNode);
        }

        /// <summary>
        /// Starts a new document: an XML declaration with no encoding or standalone value, then a
        /// LandXML root carrying namespace, schema, date, time, version, language and readOnly
        /// attributes. Every method that uses document["LandXML"] relies on this root.
        /// </summary>
        public HeXMLWriter(string fileName)
        {
            this.fileName = fileName;
            this.document = new XmlDocument();
            // On a fresh XmlDocument the DocumentElement is null. InsertBefore with a null
            // reference node appends the declaration, which leaves it as the first child before
            // the root added at the end of the constructor.
            XmlElement documentElement = this.document.DocumentElement;
            XmlDeclaration declaration = this.document.CreateXmlDeclaration("1.0", null, null);
            this.document.InsertBefore(declaration, documentElement);
            XmlNode node = this.document.CreateNode(XmlNodeType.Element, "LandXML", "");
            // The same two-digit padding as in the AppName setter is used here. The date and the
            // time are written into separate attributes, whereas AppName joins them into one
            // timestamp.
            string dateText = string.Format(DateTime.Now.Year.ToString("D2"), new object[0]) + "-" + string.Format(DateTime.Now.Month.ToString("D2"), new object[0]) + "-" + string.Format(DateTime.Now.Day.ToString("D2"), new object[0]);
            string timeText = string.Format(DateTime.Now.Hour.ToString("D2"), new object[0]) + ":" + string.Format(DateTime.Now.Minute.ToString("D2"), new object[0]) + ":" + string.Format(DateTime.Now.Second.ToString("D2"), new object[0]);
            XmlAttribute attribute = this.document.CreateAttribute("xmlns");
            attribute.Value = "http://www.landxml.org/schema/LandXML-1.2";
            node.Attributes.Append(attribute);
            // CreateAttribute with the qualified name "xmlns:xsi" yields a namespace declaration.
            // It binds the xsi prefix that the schemaLocation attribute below and the one in
            // AddNodeHeXML both use.
            attribute = this.document.CreateAttribute("xmlns:xsi");
            attribute.Value = "http://www.w3.org/2001/XMLSchema-instance";
            node.Attributes.Append(attribute);
            attribute = this.document.CreateAttribute("xsi", "schemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
            attribute.Value = "http://www.landxml.org/schema/LandXML-1.2 http://www.landxml.org/schema/LandXML-1.2/LandXML-1.2.xsd";
            node.Attributes.Append(attribute);
            attribute = this.document.CreateAttribute("date");
            attribute.Value = dateText;
            node.Attributes.Append(attribute);
            attribute = this.document.CreateAttribute("time");
            attribute.Value = timeText;
            node.Attributes.Append(attribute);
            attribute = this.document.CreateAttribute("version");
            attribute.Value = "1.2";
            node.Attributes.Append(attribute);
            attribute = this.document.CreateAttribute("language");
            attribute.Value = "English";
            node.Attributes.Append(attribute);
            attribute = this.document.CreateAttribute("readOnly");
            attribute.Value = "false";
            node.Attributes.Append(attribute);
            // The root must be added only once, because an XmlDocument accepts a single document
            // element; a second LandXML node appended here would throw.
            this.document.AppendChild(node);
        }

        /// <summary>
        /// Appends a Units element with one child whose element name is the unit argument, so unit
        /// must be a valid XML name or CreateNode throws. The five main unit attributes are always
        /// written, even when a value is empty; temperature and pressure are written only when they
        /// are not null.
        /// </summary>
        public void PutUnits(string unit, string areaUnit, string linearUnit, string volumeUnit, string angularUnit, string directionUnit, string temperatureUnit, string pressureUnit)
        {
            XmlNode newChild = this.document.CreateNode(XmlNodeType.Element, "Units", "");
            XmlNode node2 = this.document.CreateNode(XmlNodeType.Element, unit, "");
            XmlAttribute attribute = this.document.CreateAttribute("areaUnit");
            attribute.Value = areaUnit;
            node2.Attributes.Append(attribute);
            attribute = this.document.CreateAttribute("linearUnit");
            attribute.Value = linearUnit;
            node2.Attributes.Append(attribute);
            attribute = this.document.CreateAttribute("volumeUnit");
            attribute.Value = volumeUnit;
            node2.Attributes.Append(attribute);
            attribute = this.document.CreateAttribute("angularUnit");
            attribute.Value = angularUnit;
            node2.Attributes.Append(attribute);
            attribute = this.document.CreateAttribute("directionUnit");
            attribute.Value = directionUnit;
            node2.Attributes.Append(attribute);
            // A null temperatureUnit or pressureUnit leaves its attribute out entirely. An empty
            // string, by contrast, still writes the attribute with an empty value.
            if (temperatureUnit != null)
            {
                attribute = this.document.CreateAttribute("temperatureUnit");
                attribute.Value = temperatureUnit;
                node2.Attributes.Append(attribute);
            }
            if (pressureUnit != null)
            {
                attribute = this.document.CreateAttribute("pressureUnit");
                attribute.Value = pressureUnit;
                node2.Attributes.Append(attribute);
            }
            newChild.AppendChild(node2);
            // Units goes under the root after whatever sections were added before this call.
            // Calling PutUnits twice writes two Units elements.
            this.document["LandXML"].AppendChild(newChild);
        }

        /// <summary>
        /// Wraps an existing document without adding a declaration or root and without setting
        /// HexaNode. Methods that use document["LandXML"] need that root to be present in the
        /// supplied document, and the HeXML methods need AddNodeHeXML to be called first.
        /// </summary>
        public HeXMLWriter(string fileName, XmlDocument document)
        {
            this.fileName = fileName;
            this.document = document;
        }

        /// <summary>
        /// Writes one CgPoints group per table of the DataSet under the root, with one CgPoint per
        /// row. Each row must have the columns Name, codeDesc, code, Nummer, n, e and z; the
        /// DataRow indexer throws on a missing column. A null DataSet writes nothing.
        /// </summary>
        public void AddNetPointsLandXML(DataSet pointGroups)
        {
            if (pointGroups != null)
            {
                XmlNode newChild = null;
                for (int i = 0; i < pointGroups.Tables.Count; i++)
                {
                    DataTable table = pointGroups.Tables[i];
                    string tableName = table.TableName;
                    newChild = this.document.CreateNode(XmlNodeType.Element, "CgPoints", "");
                    XmlAttribute node = this.document.CreateAttribute("name");
                    // The table named "Other points" produces a CgPoints element with no name
                    // attribute. Every other table's name becomes the group name.
                    if (tableName != "Other points")
                    {
                        node.Value = tableName;
                        newChild.Attributes.Append(node);
                    }
                    // Empty tables are not attached to the document, though an unattached CgPoints
                    // element is still created for them.
                    if (table.Rows.Count > 0)
                    {
                        this.document["LandXML"].AppendChild(newChild);
                    }
                    foreach (DataRow row in table.Rows)
                    {
                        // DoEvents lets the form repaint and handle input during long exports, and
                        // the wait cursor is set again on every row because message processing can
                        // reset it.
                        Application.DoEvents();
                        Cursor.Current = Cursors.WaitCursor;
                        XmlNode cgPointNode = this.document.CreateNode(XmlNodeType.Element, "CgPoint", "");
                        node = this.document.CreateAttribute("name");
                        node.Value = row["Name"].ToString();
                        // The name, desc, code and oID attributes are each added only when their
                        // text is non-empty. This differs from AddPointGroupsLandXML, which always
                        // writes them.
                        if (node.Value != "")
                        {
                            cgPointNode.Attributes.Append(node);
                        }
                        node = this.document.CreateAttribute("desc");
                        node.Value = row["codeDesc"].ToString();
                        if (node.Value != "")
                        {
                            cgPointNode.Attributes.Append(node);
                        }
                        node = this.document.CreateAttribute("code");
                        node.Value = row["code"].ToString();
                        if (node.Value != "")
                        {
                            cgPointNode.Attributes.Append(node);
                        }
                        node = this.document.CreateAttribute("oID");
                        // oID is Name followed directly by Nummer with no separator. For example,
                        // Name "P" and Nummer "12" give "P12", while an empty Name gives just the
                        // Nummer.
                        string pointId = row["Name"].ToString() + row["Nummer"].ToString();
                        node.Value = pointId;
                        if (node.Value != "")
                        {
                            cgPointNode.Attributes.Append(node);
                        }
                        // The element text is "n e z" in that order, using each cell's ToString. A
                        // value written in a decimal-comma culture keeps its comma here, unlike
                        // the surface and alignment methods, which replace commas with dots.
                        string coordText = string.Format("{0} {1} {2}", row["n"].ToString(), row["e"].ToString(), row["z"].ToString());
                        cgPointNode.InnerText = coordText;
                        newChild.AppendChild(cgPointNode);
                    }
                    // The progress bar steps once per table, not once per row. If Alrinor.expHexml
                    // exists but its progress bar is null, the method returns at once, and any
                    // later tables are not written.
                    if (Alrinor.expHexml != null)
                    {
                        if (Alrinor.expHexml.toolStripProgressBar1 != null)
                        {
                            Alrinor.expHexml.toolStripProgressBar1.Increment(1);
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes a single unnamed CgPoints group under the root for a list of typed points, using
        /// Description_Name as the name and UniqueID as oID. A null list writes nothing.
        /// </summary>
        public void AddPointsLandXML(List<PelsaTiaLinkNet.Objects.HeXML_Point> points)
        {
            if (points != null)
            {
                XmlNode newChild = null;
                // The group is created and attached only when the list has items. With an empty
                // list the loop below never runs, so newChild being null is never reached.
                if (points.Count > 0)
                {
                    newChild = this.document.CreateNode(XmlNodeType.Element, "CgPoints", "");
                    this.document["LandXML"].AppendChild(newChild);
                }
                for (int i = 0; i < points.Count; i++)
                {
                    PelsaTiaLinkNet.Objects.HeXML_Point point = points[i];
                    Application.DoEvents();
                    Cursor.Current = Cursors.WaitCursor;
                    XmlNode cgPointNode = this.document.CreateNode(XmlNodeType.Element, "CgPoint", "");
                    XmlAttribute node = this.document.CreateAttribute("name");
                    node.Value = point.Description_Name;
                    // Unlike AddNetPointsLandXML, name, desc, code and oID are always written
                    // here, and desc and code are always empty.
                    cgPointNode.Attributes.Append(node);
                    node = this.document.CreateAttribute("desc");
                    node.Value = "";
                    cgPointNode.Attributes.Append(node);
                    node = this.document.CreateAttribute("code");
                    node.Value = "";
                    cgPointNode.Attributes.Append(node);
                    node = this.document.CreateAttribute("oID");
                    node.Value = point.UniqueID;
                    cgPointNode.Attributes.Append(node);
                    // The text is "n e hghthO" from Coordinate_Local_Grid, formatted with the
                    // current culture.
                    string coordText = string.Format("{0} {1} {2}", point.Coordinate_Local_Grid.n, point.Coordinate_Local_Grid.e, point.Coordinate_Local_Grid.hghthO);
                    cgPointNode.InnerText = coordText;
                    newChild.AppendChild(cgPointNode);
                    // The progress bar steps once per point, and the method returns early when the
                    // bar is null but Alrinor.expHexml is not.
                    if (Alrinor.expHexml != null)
                    {
                        if (Alrinor.expHexml.toolStripProgressBar1 != null)
                        {
                            Alrinor.expHexml.toolStripProgressBar1.Increment(1);
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes a CgPoints group under the root only for the tables whose names appear in
        /// pointGrps, with one CgPoint per row. pointGrps is used without a null check, so it must
        /// be a list, possibly empty. Rows need the columns Name, Nummer, x, y and z.
        /// </summary>
        public void AddPointGroupsLandXML(DataSet dataSet, List<string> pointGrps)
        {
            if (dataSet != null)
            {
                foreach (DataTable table in dataSet.Tables)
                {
                    Application.DoEvents();
                    Cursor.Current = Cursors.WaitCursor;
                    XmlNode newChild = this.document.CreateNode(XmlNodeType.Element, "CgPoints", "");
                    // A table not listed in pointGrps still creates a CgPoints node, but the node
                    // gets no name and is never attached.
                    if (pointGrps.Contains(table.TableName))
                    {
                        XmlAttribute node = this.document.CreateAttribute("name");
                        node.Value = table.TableName;
                        newChild.Attributes.Append(node);
                    }
                    // A listed table is attached only if it has rows, so listed empty groups do
                    // not appear in the output.
                    if ((table.Rows.Count > 0) && pointGrps.Contains(table.TableName))
                    {
                        this.document["LandXML"].AppendChild(newChild);
                    }
                    if (pointGrps.Contains(table.TableName))
                    {
                        foreach (DataRow row in table.Rows)
                        {
                            Application.DoEvents();
                            Cursor.Current = Cursors.WaitCursor;
                            XmlNode cgPointNode = this.document.CreateNode(XmlNodeType.Element, "CgPoint", "");
                            XmlAttribute node = this.document.CreateAttribute("name");
                            node.Value = row["Name"].ToString();
                            cgPointNode.Attributes.Append(node);
                            node = this.document.CreateAttribute("desc");
                            node.Value = "";
                            cgPointNode.Attributes.Append(node);
                            node = this.document.CreateAttribute("code");
                            node.Value = "";
                            cgPointNode.Attributes.Append(node);
                            node = this.document.CreateAttribute("oID");
                            // oID is again Name followed by Nummer, for example "P" and "12"
                            // giving "P12".
                            node.Value = row["Name"].ToString() + row["Nummer"].ToString();
                            cgPointNode.Attributes.Append(node);
                            newChild.AppendChild(cgPointNode);
                            // The text order is y x z. This matches AddPointGroupsHeXML, which
                            // writes the y column as n and the x column as e.
                            string coordText = string.Format("{0} {1} {2}", row["y"], row["x"], row["z"]);
                            cgPointNode.InnerText = coordText;
                            // The progress bar steps once per row in this method, compared with
                            // once per table in AddNetPointsLandXML.
                            if (Alrinor.expHexml != null)
                            {
                                if (Alrinor.expHexml.toolStripProgressBar1 != null)
                                {
                                    Alrinor.expHexml.toolStripProgressBar1.Increment(1);
                                }
                                else
                                {
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes one Point element per row of every table directly into HexaNode. Each Point
        /// carries fixed class and subclass values, a Local Grid coordinate, an optional PointCode
        /// and an optional onboard image reference. AddNodeHeXML must have run first. Rows need the
        /// columns Name, Nummer, e, n, z, code, codeDesc, codeGroup, OnBoardName and
        /// OnBoardLocation.
        /// </summary>
        public void AddNetPointsHeXML(DataSet pointGroups)
        {
            if (pointGroups != null)
            {
                for (int i = 0; i < pointGroups.Tables.Count; i++)
                {
                    foreach (DataRow row in pointGroups.Tables[i].Rows)
                    {
                        Application.DoEvents();
                        Cursor.Current = Cursors.WaitCursor;
                        XmlNode newChild = this.document.CreateNode(XmlNodeType.Element, "Point", "");
                        XmlAttribute node = this.document.CreateAttribute("uniqueID");
                        // uniqueID is Name when Name is non-empty. Otherwise it is the empty Name
                        // followed by Nummer, so a row with Name "" and Nummer "7" gets "7".
                        if (row["Name"].ToString().Equals(""))
                        {
                            node.Value = row["Name"].ToString() + row["Nummer"].ToString();
                        }
                        else
                        {
                            node.Value = row["Name"].ToString();
                        }
                        newChild.Attributes.Append(node);
                        node = this.document.CreateAttribute("class");
                        node.Value = "control";
                        newChild.Attributes.Append(node);
                        node = this.document.CreateAttribute("subclass");
                        node.Value = "none";
                        newChild.Attributes.Append(node);
                        node = this.document.CreateAttribute("lineworkFlag");
                        node.Value = "";
                        if (node.Value != "")
                        {
                            newChild.Attributes.Append(node);
                        }
                        // The coordinates are declared as grid, local datum and orthometric
                        // height. The z column is written as hghthO.
                        XmlNode coordsNode = this.document.CreateNode(XmlNodeType.Element, "Coordinates", "");
                        XmlAttribute attribute2 = this.document.CreateAttribute("originalCoordSysKind");
                        attribute2.Value = "Grid";
                        coordsNode.Attributes.Append(attribute2);
                        attribute2 = this.document.CreateAttribute("originalGeodeticDatumKind");
                        attribute2.Value = "Local";
                        coordsNode.Attributes.Append(attribute2);
                        attribute2 = this.document.CreateAttribute("originalHeightKind");
                        attribute2.Value = "orthometric";
                        coordsNode.Attributes.Append(attribute2);
                        XmlNode localNode = this.document.CreateNode(XmlNodeType.Element, "Local", "");
                        XmlNode gridNode = this.document.CreateNode(XmlNodeType.Element, "Grid", "");
                        attribute2 = this.document.CreateAttribute("e");
                        attribute2.Value = row["e"].ToString();
                        gridNode.Attributes.Append(attribute2);
                        attribute2 = this.document.CreateAttribute("n");
                        attribute2.Value = row["n"].ToString();
                        gridNode.Attributes.Append(attribute2);
                        attribute2 = this.document.CreateAttribute("hghthO");
                        attribute2.Value = row["z"].ToString();
                        gridNode.Attributes.Append(attribute2);
                        localNode.AppendChild(gridNode);
                        coordsNode.AppendChild(localNode);
                        newChild.AppendChild(coordsNode);
                        // code and codeDesc are written only when non-empty. The codeGroup
                        // attribute is always written.
                        XmlNode pointCodeNode = this.document.CreateNode(XmlNodeType.Element, "PointCode", "");
                        attribute2 = this.document.CreateAttribute("code");
                        string codeText = row["code"].ToString();
                        attribute2.Value = codeText;
                        if (codeText != "")
                        {
                            pointCodeNode.Attributes.Append(attribute2);
                        }
                        attribute2 = this.document.CreateAttribute("codeDesc");
                        string codeDescText = row["codeDesc"].ToString();
                        attribute2.Value = codeDescText;
                        if (codeDescText != "")
                        {
                            pointCodeNode.Attributes.Append(attribute2);
                        }
                        // An empty codeGroup is replaced by "Default", so every PointCode carries
                        // a group name.
                        attribute2 = this.document.CreateAttribute("codeGroup");
                        attribute2.Value = row["codeGroup"].ToString();
                        if (attribute2.Value.Equals(""))
                        {
                            attribute2.Value = "Default";
                        }
                        pointCodeNode.Attributes.Append(attribute2);
                        if (((codeText != "") || (codeDescText != "")) || (attribute2.Value != ""))
                        {
                            newChild.AppendChild(pointCodeNode);
                        }
                        // The image reference is attached only when OnBoardName is non-empty. The
                        // location is then taken as-is, even if it is empty.
                        XmlNode onboardImagesNode = this.document.CreateNode(XmlNodeType.Element, "OnboardImages", "");
                        XmlNode docFileRefNode = this.document.CreateNode(XmlNodeType.Element, "DocFileRef", "");
                        attribute2 = this.document.CreateAttribute("name");
                        string imageName = row["OnBoardName"].ToString();
                        attribute2.Value = imageName;
                        docFileRefNode.Attributes.Append(attribute2);
                        attribute2 = this.document.CreateAttribute("location");
                        attribute2.Value = row["OnBoardLocation"].ToString();
                        docFileRefNode.Attributes.Append(attribute2);
                        if (imageName != "")
                        {
                            onboardImagesNode.AppendChild(docFileRefNode);
                            newChild.AppendChild(onboardImagesNode);
                        }
                        // Points go straight into HexaNode, not into a group element. Their order
                        // follows the tables, and then the rows within each table.
                        this.HexaNode.AppendChild(newChild);
                    }
                }
            }
        }

        /// <summary>
        /// Writes one Point per list item into HexaNode from typed objects, in the same layout as
        /// AddNetPointsHeXML but with every attribute always present. AddNodeHeXML must have run
        /// first, and a null list writes nothing.
        /// </summary>
        public void AddPointsHeXML(List<PelsaTiaLinkNet.Objects.HeXML_Point> points)
        {
            if (points != null)
            {
                for (int i = 0; i < points.Count; i++)
                {
                    Application.DoEvents();
                    Cursor.Current = Cursors.WaitCursor;
                    PelsaTiaLinkNet.Objects.HeXML_Point point = points[i];
                    XmlNode newChild = this.document.CreateNode(XmlNodeType.Element, "Point", "");
                    XmlAttribute node = this.document.CreateAttribute("uniqueID");
                    node.Value = point.UniqueID;
                    newChild.Attributes.Append(node);
                    node = this.document.CreateAttribute("class");
                    node.Value = "control";
                    newChild.Attributes.Append(node);
                    node = this.document.CreateAttribute("subclass");
                    node.Value = "none";
                    newChild.Attributes.Append(node);
                    // Here lineworkFlag is always written with an empty value. AddNetPointsHeXML
                    // leaves it out instead.
                    node = this.document.CreateAttribute("lineworkFlag");
                    node.Value = "";
                    newChild.Attributes.Append(node);
                    XmlNode coordsNode = this.document.CreateNode(XmlNodeType.Element, "Coordinates", "");
                    XmlAttribute attribute2 = this.document.CreateAttribute("originalCoordSysKind");
                    attribute2.Value = "Grid";
                    coordsNode.Attributes.Append(attribute2);
                    attribute2 = this.document.CreateAttribute("originalGeodeticDatumKind");
                    attribute2.Value = "Local";
                    coordsNode.Attributes.Append(attribute2);
                    attribute2 = this.document.CreateAttribute("originalHeightKind");
                    attribute2.Value = "orthometric";
                    coordsNode.Attributes.Append(attribute2);
                    XmlNode localNode = this.document.CreateNode(XmlNodeType.Element, "Local", "");
                    XmlNode gridNode = this.document.CreateNode(XmlNodeType.Element, "Grid", "");
                    attribute2 = this.document.CreateAttribute("e");
                    // e, n and hghthO come from Coordinate_Local_Grid via the current culture's
                    // ToString, with no comma replacement.
                    attribute2.Value = point.Coordinate_Local_Grid.e.ToString();
                    gridNode.Attributes.Append(attribute2);
                    attribute2 = this.document.CreateAttribute("n");
                    attribute2.Value = point.Coordinate_Local_Grid.n.ToString();
                    gridNode.Attributes.Append(attribute2);
                    attribute2 = this.document.CreateAttribute("hghthO");
                    attribute2.Value = point.Coordinate_Local_Grid.hghthO.ToString();
                    gridNode.Attributes.Append(attribute2);
                    localNode.AppendChild(gridNode);
                    coordsNode.AppendChild(localNode);
                    newChild.AppendChild(coordsNode);
                    XmlNode pointCodeNode = this.document.CreateNode(XmlNodeType.Element, "PointCode", "");
                    attribute2 = this.document.CreateAttribute("code");
                    attribute2.Value = point.PointCode;
                    pointCodeNode.Attributes.Append(attribute2);
                    attribute2 = this.document.CreateAttribute("codeDesc");
                    attribute2.Value = point.PointCodeDesc;
                    pointCodeNode.Attributes.Append(attribute2);
                    attribute2 = this.document.CreateAttribute("codeGroup");
                    attribute2.Value = point.PointCodeGroup;
                    // As in the other HeXML point writers, an empty PointCodeGroup becomes
                    // "Default".
                    if (attribute2.Value.Equals(""))
                    {
                        attribute2.Value = "Default";
                    }
                    pointCodeNode.Attributes.Append(attribute2);
                    newChild.AppendChild(pointCodeNode);
                    this.HexaNode.AppendChild(newChild);
                }
            }
        }

        /// <summary>
        /// Writes HeXML Point elements into HexaNode for rows of the tables named in pointGrps. A
        /// null dataSet or a null pointGrps writes nothing. Rows need the columns Name, Nummer, x,
        /// y, Z, code, codeDesc and codeGroup.
        /// </summary>
        public void AddPointGroupsHeXML(DataSet dataSet, List<string> pointGrps)
        {
            if (dataSet != null)
            {
                if (pointGrps != null)
                {
                    foreach (DataTable table in dataSet.Tables)
                    {
                        if (pointGrps.Contains(table.TableName))
                        {
                            foreach (DataRow row in table.Rows)
                            {
                                Application.DoEvents();
                                Cursor.Current = Cursors.WaitCursor;
                                XmlNode newChild = this.document.CreateNode(XmlNodeType.Element, "Point", "");
                                XmlAttribute node = this.document.CreateAttribute("uniqueID");
                                // Taken together, these branches give Name whenever it is
                                // non-empty, and Nummer when Name is empty. For example,
                                // ("A1","A1") gives "A1", ("","5") gives "5" and ("B","5") gives
                                // "B".
                                if (row["Name"].ToString().Equals(row["Nummer"].ToString()))
                                {
                                    node.Value = row["Name"].ToString();
                                }
                                else if (row["Name"].ToString().Equals(""))
                                {
                                    node.Value = row["Name"].ToString() + row["Nummer"].ToString();
                                }
                                else
                                {
                                    node.Value = row["Name"].ToString();
                                }
                                newChild.Attributes.Append(node);
                                node = this.document.CreateAttribute("class");
                                node.Value = "control";
                                newChild.Attributes.Append(node);
                                node = this.document.CreateAttribute("subclass");
                                node.Value = "none";
                                newChild.Attributes.Append(node);
                                node = this.document.CreateAttribute("lineworkFlag");
                                node.Value = "";
                                newChild.Attributes.Append(node);
                                XmlNode coordsNode = this.document.CreateNode(XmlNodeType.Element, "Coordinates", "");
                                XmlAttribute attribute2 = this.document.CreateAttribute("originalCoordSysKind");
                                attribute2.Value = "Grid";
                                coordsNode.Attributes.Append(attribute2);
                                attribute2 = this.document.CreateAttribute("originalGeodeticDatumKind");
                                attribute2.Value = "Local";
                                coordsNode.Attributes.Append(attribute2);
                                attribute2 = this.document.CreateAttribute("originalHeightKind");
                                attribute2.Value = "orthometric";
                                coordsNode.Attributes.Append(attribute2);
                                XmlNode localNode = this.document.CreateNode(XmlNodeType.Element, "Local", "");
                                XmlNode gridNode = this.document.CreateNode(XmlNodeType.Element, "Grid", "");
                                attribute2 = this.document.CreateAttribute("e");
                                // The x column is written as e and the y column as n. This is the
                                // same axis pairing that AddPointGroupsLandXML uses when it writes
                                // "y x z".
                                attribute2.Value = row["x"].ToString();
                                gridNode.Attributes.Append(attribute2);
                                attribute2 = this.document.CreateAttribute("n");
                                attribute2.Value = row["y"].ToString();
                                gridNode.Attributes.Append(attribute2);
                                attribute2 = this.document.CreateAttribute("hghthO");
                                attribute2.Value = row["Z"].ToString();
                                gridNode.Attributes.Append(attribute2);
                                localNode.AppendChild(gridNode);
                                coordsNode.AppendChild(localNode);
                                newChild.AppendChild(coordsNode);
                                // All three PointCode attributes are always written. Only
                                // codeGroup gets the "Default" fallback.
                                XmlNode pointCodeNode = this.document.CreateNode(XmlNodeType.Element, "PointCode", "");
                                attribute2 = this.document.CreateAttribute("code");
                                attribute2.Value = row["code"].ToString();
                                pointCodeNode.Attributes.Append(attribute2);
                                attribute2 = this.document.CreateAttribute("codeDesc");
                                attribute2.Value = row["codeDesc"].ToString();
                                pointCodeNode.Attributes.Append(attribute2);
                                attribute2 = this.document.CreateAttribute("codeGroup");
                                attribute2.Value = row["codeGroup"].ToString();
                                if (attribute2.Value.Equals(""))
                                {
                                    attribute2.Value = "Default";
                                }
                                pointCodeNode.Attributes.Append(attribute2);
                                newChild.AppendChild(pointCodeNode);
                                this.HexaNode.AppendChild(newChild);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes a PlanFeatures element holding one PlanFeature per table across all DataSets,
        /// each with a CoordGeom of Line and Curve elements built from its rows. Every path returns
        /// null, so callers get no node back. Alrinor.expHexml.Refresh is called without a null
        /// check, so it must be set when this runs.
        /// </summary>
        public XmlNode AddFeaturesLinesLandXML(List<DataSet> dataSet)
        {
            XmlNode newChild = null;
            if (dataSet != null)
            {
                // PlanFeatures is attached to the root at the end only when the list is non-empty.
                // A non-empty list whose DataSets hold no tables still produces an empty
                // PlanFeatures element.
                XmlNode planFeatures = this.document.CreateNode(XmlNodeType.Element, "PlanFeatures", "");
                for (int i = 0; i < dataSet.Count; i++)
                {
                    XmlAttribute node;
                    Application.DoEvents();
                    Cursor.Current = Cursors.WaitCursor;
                    XmlNode planFeature = null;
                    foreach (DataTable table in dataSet[i].Tables)
                    {
                        Alrinor.expHexml.Refresh();
                        Application.DoEvents();
                        Cursor.Current = Cursors.WaitCursor;
                        // Each table becomes one PlanFeature named after the table, with its
                        // CoordGeom attached before any rows are read.
                        planFeature = this.document.CreateNode(XmlNodeType.Element, "PlanFeature", "");
                        node = this.document.CreateAttribute("name");
                        node.Value = table.TableName;
                        planFeature.Attributes.Append(node);
                        XmlNode coordGeom = this.document.CreateNode(XmlNodeType.Element, "CoordGeom", "");
                        planFeature.AppendChild(coordGeom);
                        planFeatures.AppendChild(planFeature);
                        foreach (DataRow row in table.Rows)
                        {
                            Alrinor.expHexml.Refresh();
                            Application.DoEvents();
                            Cursor.Current = Cursors.WaitCursor;
                            // The row type must be exactly "Line" or "Curve". This is
                            // case-sensitive, and rows of any other type are skipped.
                            // AddParcelsLandXML matches the lowercase forms instead.
                            if (row["typ"].Equals("Line"))
                            {
                                XmlNode lineElem = this.document.CreateNode(XmlNodeType.Element, "Line", "");
                                XmlNode lineStart = this.document.CreateNode(XmlNodeType.Element, "Start", "");
                                XmlNode lineEnd = this.document.CreateNode(XmlNodeType.Element, "End", "");
                                // Start and end points are written as "y x z" from the
                                // "start"/"end" columns, with no comma replacement.
                                lineStart.InnerText = string.Format("{0} {1} {2}", row["start y"], row["start x"], row["start z"]);
                                lineEnd.InnerText = string.Format("{0} {1} {2}", row["end y"], row["end x"], row["end z"]);
                                lineElem.AppendChild(lineStart);
                                lineElem.AppendChild(lineEnd);
                                coordGeom.AppendChild(lineElem);
                            }
                            else if (row["typ"].Equals("Curve"))
                            {
                                XmlNode curveElem = this.document.CreateNode(XmlNodeType.Element, "Curve", "");
                                XmlNode curveStart = this.document.CreateNode(XmlNodeType.Element, "Start", "");
                                XmlNode curveEnd = this.document.CreateNode(XmlNodeType.Element, "End", "");
                                // A curve's children are ordered Start, Center, End. The centre is
                                // 2D ("center y center x"), and rot and radius are copied
                                // unchanged from the row.
                                XmlNode curveCenter = this.document.CreateNode(XmlNodeType.Element, "Center", "");
                                curveStart.InnerText = string.Format("{0} {1} {2}", row["start y"], row["start x"], row["start z"]);
                                curveEnd.InnerText = string.Format("{0} {1} {2}", row["end y"], row["end x"], row["end z"]);
                                curveCenter.InnerText = string.Format("{0} {1}", row["center y"], row["center x"]);
                                curveElem.AppendChild(curveStart);
                                curveElem.AppendChild(curveCenter);
                                curveElem.AppendChild(curveEnd);
                                node = this.document.CreateAttribute("rot");
                                node.Value = row["rot"].ToString();
                                curveElem.Attributes.Append(node);
                                node = this.document.CreateAttribute("radius");
                                node.Value = row["radius"].ToString();
                                curveElem.Attributes.Append(node);
                                coordGeom.AppendChild(curveElem);
                            }
                        }
                        // The progress bar steps twice per table. Returning on a null bar leaves
                        // PlanFeatures unattached, so nothing from this call reaches the document.
                        if (Alrinor.expHexml != null)
                        {
                            if (Alrinor.expHexml.toolStripProgressBar1 != null)
                            {
                                Alrinor.expHexml.toolStripProgressBar1.Increment(1);
                                Alrinor.expHexml.toolStripProgressBar1.Increment(1);
                            }
                            else
                            {
                                return null;
                            }
                        }
                    }
                    if (planFeature != null)
                    {
                        planFeatures.AppendChild(planFeature);
                    }
                }
                if (dataSet.Count > 0)
                {
                    this.document["LandXML"].AppendChild(planFeatures);
                }
            }
            return newChild;
        }

        /// <summary>
        /// Adds one RRStringLineLayer per plain alignment under the RRStringLineLayers element
        /// inside the extension element's Alignments. The first pass finds that Alignments child
        /// and whether layers already exist, creating the RRStringLineLayers element when they do
        /// not. The second pass collects qualifying root-level Alignment names and writes a layer
        /// for each one. The corridor argument is not read.
        /// </summary>
        public void AddRRStringLineLayers(List<string> mainLine, List<string> stringLines, bool corridor, bool alig)
        {
            XmlNodeList childNodes = this.document.DocumentElement.ChildNodes;
            List<string> layerAligs = new List<string>();
            bool layersFound = false;
            XmlNode parentNode = null;
            foreach (XmlNode docChild in childNodes)
            {
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
                // The string literal matches the element name that AddNodeHeXML creates, so this
                // pass only finds something after that call. It also needs addAlignmentsHeXML to
                // have attached an Alignments child there.
                if (docChild.Name.Equals("HexagonLandXML"))
                {
                    XmlNodeList hexChildren = docChild.ChildNodes;
                    for (int j = 0; j < hexChildren.Count; j++)
                    {
                        XmlNodeList innerChildren = docChild.ChildNodes;
                        for (int k = 0; k < innerChildren.Count; k++)
                        {
                            XmlNode hexChild = hexChildren.Item(k);
                            if (hexChild != null)
                            {
                                if (hexChild.Name.Equals("Alignments"))
                                {
                                    // parentNode remembers the Alignments element found, so a
                                    // missing RRStringLineLayers element can be created under it
                                    // below.
                                    parentNode = hexChild;
                                    XmlNodeList aligChildren = hexChild.ChildNodes;
                                    for (int m = 0; m < aligChildren.Count; m++)
                                    {
                                        if (aligChildren.Item(m).Name.Equals("RRStringLineLayers"))
                                        {
                                            layersFound = true;
                                            break;
                                        }
                                    }
                                }
                                if (layersFound)
                                {
                                    break;
                                }
                            }
                        }
                        if (layersFound)
                        {
                            break;
                        }
                    }
                }
            }
            // If no Alignments element was found under the extension element, the new
            // RRStringLineLayers node is created but never attached. In that case the second pass
            // has nowhere to write layers.
            if (!layersFound)
            {
                XmlNode newChild = this.document.CreateNode(XmlNodeType.Element, "RRStringLineLayers", "");
                if (parentNode != null)
                {
                    parentNode.AppendChild(newChild);
                }
            }
            // The layer names are collected while walking the root children in document order, and
            // layers are written when the walk reaches the extension element. Root-level
            // Alignments must therefore come before that element, or the list is still empty when
            // it is needed.
            foreach (XmlNode docNode in childNodes)
            {
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
                if (docNode.Name.Equals("Alignments"))
                {
                    XmlNodeList aligList = docNode.ChildNodes;
                    for (int n = 0; n < aligList.Count; n++)
                    {
                        XmlNode aligNode = aligList.Item(n);
                        if (aligNode.Name.Equals("Alignment"))
                        {
                            Application.DoEvents();
                            Cursor.Current = Cursors.WaitCursor;
                            string item = aligNode.Attributes["name"].Value.ToString();
                            // Names already listed as main lines or string lines are never given
                            // their own layer.
                            if (!mainLine.Contains(item) && !stringLines.Contains(item))
                            {
                                bool addAlig = false;
                                // Because item is known not to be in mainLine, any non-empty
                                // mainLine sets addAlig when alig is true. The empty case is
                                // handled just below, so a name is collected exactly when alig is
                                // true.
                                for (int mainIdx = 0; mainIdx < mainLine.Count; mainIdx++)
                                {
                                    if (!mainLine[mainIdx].Equals(item) && alig)
                                    {
                                        addAlig = true;
                                    }
                                }
                                if ((mainLine.Count == 0) && alig)
                                {
                                    addAlig = true;
                                }
                                // The Contains check keeps each alignment name once, even if
                                // several root Alignments elements list it.
                                if (!layerAligs.Contains(item) && addAlig)
                                {
                                    layerAligs.Add(item);
                                }
                            }
                        }
                    }
                }
                else if (docNode.Name.Equals("HexagonLandXML"))
                {
                    XmlNodeList hexNodes = docNode.ChildNodes;
                    for (int hexIdx = 0; hexIdx < hexNodes.Count; hexIdx++)
                    {
                        XmlNode hexNode = hexNodes.Item(hexIdx);
                        if (hexNode.Name.Equals("Alignments"))
                        {
                            XmlNodeList aligItems = hexNode.ChildNodes;
                            for (int aligIdx = 0; aligIdx < aligItems.Count; aligIdx++)
                            {
                                XmlNode layersNode = aligItems.Item(aligIdx);
                                if (layersNode.Name.Equals("RRStringLineLayers"))
                                {
                                    for (int layerIdx = 0; layerIdx < layerAligs.Count; layerIdx++)
                                    {
                                        XmlNode layerNode = this.document.CreateNode(XmlNodeType.Element, "RRStringLineLayer", "");
                                        XmlAttribute attribute = this.document.CreateAttribute("name");
                                        // The layer name is "AL", the list index, a space and the
                                        // alignment name; for example, index 0 and "Main" give
                                        // "AL0 Main". substringAlignments16CharMaxNoBlank
                                        // recognises the "AL" prefix when it later shortens these
                                        // names.
                                        attribute.Value = "AL" + layerIdx + " " + layerAligs[layerIdx];
                                        layerNode.Attributes.Append(attribute);
                                        attribute = this.document.CreateAttribute("inclStringlines");
                                        // inclStringlines and centreLine both carry the
                                        // alignment's own name, so each layer holds just that
                                        // alignment as its own centre line.
                                        attribute.Value = layerAligs[layerIdx];
                                        layerNode.Attributes.Append(attribute);
                                        attribute = this.document.CreateAttribute("centreLine");
                                        attribute.Value = layerAligs[layerIdx];
                                        layerNode.Attributes.Append(attribute);
                                        attribute = this.document.CreateAttribute("sorted");
                                        attribute.Value = "false";
                                        layerNode.Attributes.Append(attribute);
                                        layersNode.AppendChild(layerNode);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds an RRStringLineLayers block with one "BL" layer per corridor DataSet. For each
        /// corridor it lists the string lines of positive length found in the "StringLines" DataSet
        /// and takes the centre line from the corridor's aligRefs value. The block is attached to
        /// m_Alignments, so addAlignmentsHeXML must have run first. Null lists write nothing.
        /// </summary>
        public void AddRRStringLineLayers(List<DataSet> DataSetCorridors, List<DataSet> dataSetAligs)
        {
            if (DataSetCorridors != null)
            {
                if (dataSetAligs != null)
                {
                    DataSet set = null;
                    XmlNode newChild = this.document.CreateNode(XmlNodeType.Element, "RRStringLineLayers", "");
                    for (int i = 0; i < DataSetCorridors.Count; i++)
                    {
                        DataSet corridorSet = DataSetCorridors[i];
                        XmlNode layerNode = this.document.CreateNode(XmlNodeType.Element, "RRStringLineLayer", "");
                        XmlAttribute node = this.document.CreateAttribute("name");
                        node.Value = corridorSet.DataSetName;
                        // The layer name is "BL", the corridor index, a space and the DataSet
                        // name; for example, index 1 and "Ramp" give "BL1 Ramp".
                        // substringAlignments16CharMaxNoBlank treats "BL" layers differently from
                        // "AL" layers.
                        node.Value = "BL" + i + " " + node.Value;
                        layerNode.Attributes.Append(node);
                        node = this.document.CreateAttribute("inclStringlines");
                        node.Value = "";
                        string inclLines = "";
                        // The search for the DataSet named "StringLines" is repeated for each
                        // corridor, and set keeps the match from earlier iterations. If no such
                        // DataSet exists, no layer is added for any corridor.
                        for (int aligIdx = 0; aligIdx < dataSetAligs.Count; aligIdx++)
                        {
                            if (dataSetAligs[aligIdx].DataSetName.Equals("StringLines"))
                            {
                                set = dataSetAligs[aligIdx];
                                break;
                            }
                        }
                        if (set != null)
                        {
                            foreach (DataTable table in set.Tables)
                            {
                                Application.DoEvents();
                                Cursor.Current = Cursors.WaitCursor;
                                // A string-line table belongs to this corridor when its name
                                // contains the corridor's DataSet name. Only its first row's name
                                // and Length are read.
                                if ((table.Rows.Count > 0) && table.TableName.Contains(corridorSet.DataSetName))
                                {
                                    string stringLine = table.Rows[0]["name"].ToString();
                                    // Length is parsed with the current culture, and a string line
                                    // is included only when its length is above zero. A value that
                                    // does not parse throws out of this method.
                                    if (Convert.ToDouble(table.Rows[0]["Length"].ToString()) > 0.0)
                                    {
                                        inclLines = inclLines + stringLine + ",";
                                    }
                                }
                            }
                            // The names are joined with commas and the trailing comma is trimmed.
                            // For example, "SL1," plus "SL2," becomes "SL1,SL2", and no matches
                            // gives an empty attribute.
                            node.Value = inclLines.TrimEnd(new char[] { ',' });
                            layerNode.Attributes.Append(node);
                            node = this.document.CreateAttribute("centreLine");
                            // Tables[0] is read outside the try below, so each corridor DataSet
                            // needs at least one table. A missing first row or aligRefs column is
                            // swallowed, which leaves the centre line empty.
                            DataTable corridorTable = corridorSet.Tables[0];
                            string centreAlig = "";
                            try
                            {
                                centreAlig = corridorTable.Rows[0]["aligRefs"].ToString();
                            }
                            catch (Exception)
                            {
                            }
                            // Only the text before the first "=" is kept when "=" is not at
                            // position 0; for example, "Axis1=Profile" becomes "Axis1". A value
                            // without "=" is kept whole.
                            int index = centreAlig.IndexOf("=");
                            if (index > 0)
                            {
                                centreAlig = centreAlig.Substring(0, index);
                            }
                            node.Value = centreAlig;
                            layerNode.Attributes.Append(node);
                            node = this.document.CreateAttribute("sorted");
                            node.Value = "false";
                            layerNode.Attributes.Append(node);
                            newChild.AppendChild(layerNode);
                        }
                    }
                    // The block is attached only when m_Alignments exists, at least one corridor
                    // was given and a StringLines DataSet was found. Otherwise everything built
                    // here is discarded.
                    if (((this.m_Alignments != null) && (DataSetCorridors.Count > 0)) && (set != null))
                    {
                        this.m_Alignments.AppendChild(newChild);
                        if (((Alrinor.expHexml != null) && (Alrinor.expHexml.toolStripProgressBar1 != null)) && (Alrinor.expHexml.toolStripProgressBar1 != null))
                        {
                            Alrinor.expHexml.toolStripProgressBar1.Increment(1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes a Roadways element with one Roadway per DataSet, named after the DataSet. Its
        /// alignment, surface and station attributes are taken from the first row of the DataSet's
        /// first table. A null list writes nothing.
        /// </summary>
        public void AddRoadwayLandXML(List<DataSet> dataSet)
        {
            if (dataSet != null)
            {
                XmlNode newChild = this.document.CreateNode(XmlNodeType.Element, "Roadways", "");
                for (int i = 0; i < dataSet.Count; i++)
                {
                    XmlAttribute node;
                    Application.DoEvents();
                    Cursor.Current = Cursors.WaitCursor;
                    XmlNode roadway = this.document.CreateNode(XmlNodeType.Element, "Roadway", "");
                    node = this.document.CreateAttribute("name");
                    node.Value = dataSet[i].DataSetName;
                    roadway.Attributes.Append(node);
                    foreach (DataTable table in dataSet[i].Tables)
                    {
                        Application.DoEvents();
                        Cursor.Current = Cursors.WaitCursor;
                        // The loop only ever looks at the first table: an empty first table stops
                        // it with no attributes, and otherwise the break after the four attributes
                        // ends it.
                        if (table.Rows.Count <= 0)
                        {
                            break;
                        }
                        node = this.document.CreateAttribute("alignmentRefs");
                        // The first row must have the columns aligRefs, surfRefs, staStart and
                        // staEnd, which are written as alignmentRefs, surfaceRefs, staStart and
                        // staEnd.
                        node.Value = table.Rows[0]["aligRefs"].ToString();
                        roadway.Attributes.Append(node);
                        node = this.document.CreateAttribute("surfaceRefs");
                        node.Value = table.Rows[0]["surfRefs"].ToString();
                        roadway.Attributes.Append(node);
                        node = this.document.CreateAttribute("staStart");
                        node.Value = table.Rows[0]["staStart"].ToString();
                        roadway.Attributes.Append(node);
                        node = this.document.CreateAttribute("staEnd");
                        node.Value = table.Rows[0]["staEnd"].ToString();
                        roadway.Attributes.Append(node);
                        break;
                    }
                    // A DataSet with at least one table gets its Roadway element even when that
                    // table had no rows, in which case only the name is written.
                    if (dataSet[i].Tables.Count > 0)
                    {
                        newChild.AppendChild(roadway);
                    }
                }
                // Roadways is attached whenever the list is non-empty, even if no Roadway was
                // added to it.
                if (dataSet.Count > 0)
                {
                    this.document["LandXML"].AppendChild(newChild);
                }
            }
        }

        /// <summary>
        /// Writes one Parcels element per DataSet straight under the root, each holding one Parcel
        /// per table with a CoordGeom of lines and curves. dataSet is not null-checked and must be
        /// a list. Each table needs at least one row, because the area is read from Rows[0]. The
        /// method returns null in every path.
        /// </summary>
        public XmlNode AddParcelsLandXML(List<DataSet> dataSet)
        {
            XmlNode newChild = null;
            for (int i = 0; i < dataSet.Count; i++)
            {
                XmlAttribute node;
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
                // Each DataSet gets its own Parcels element named after it, so several DataSets
                // produce several Parcels siblings under the root.
                XmlNode parcels = this.document.CreateNode(XmlNodeType.Element, "Parcels", "");
                node = this.document.CreateAttribute("name");
                node.Value = dataSet[i].DataSetName;
                parcels.Attributes.Append(node);
                foreach (DataTable table in dataSet[i].Tables)
                {
                    Application.DoEvents();
                    Cursor.Current = Cursors.WaitCursor;
                    XmlNode parcel = this.document.CreateNode(XmlNodeType.Element, "Parcel", "");
                    node = this.document.CreateAttribute("name");
                    node.Value = table.TableName;
                    parcel.Attributes.Append(node);
                    node = this.document.CreateAttribute("area");
                    // The first row's area is used for the whole parcel, and an empty table throws
                    // here.
                    node.Value = table.Rows[0]["area"].ToString();
                    parcel.Attributes.Append(node);
                    XmlNode coordGeom = this.document.CreateNode(XmlNodeType.Element, "CoordGeom", "");
                    parcel.AppendChild(coordGeom);
                    foreach (DataRow row in table.Rows)
                    {
                        Application.DoEvents();
                        Cursor.Current = Cursors.WaitCursor;
                        // Row types are matched as lowercase "line" and "curve"; any other value
                        // is skipped.
                        if (row["type"].ToString().Equals("line"))
                        {
                            XmlNode lineElem = this.document.CreateNode(XmlNodeType.Element, "Line", "");
                            XmlNode lineStart = this.document.CreateNode(XmlNodeType.Element, "Start", "");
                            XmlNode lineEnd = this.document.CreateNode(XmlNodeType.Element, "End", "");
                            // Coordinates come from the sY/sX/sZ and eY/eX/eZ columns and are
                            // written in y x z order.
                            lineStart.InnerText = string.Format("{0} {1} {2}", row["sY"], row["sX"], row["sZ"]);
                            lineEnd.InnerText = string.Format("{0} {1} {2}", row["eY"], row["eX"], row["eZ"]);
                            lineElem.AppendChild(lineStart);
                            lineElem.AppendChild(lineEnd);
                            coordGeom.AppendChild(lineElem);
                        }
                        else if (row["type"].ToString().Equals("curve"))
                        {
                            XmlNode curveElem = this.document.CreateNode(XmlNodeType.Element, "Curve", "");
                            XmlNode curveStart = this.document.CreateNode(XmlNodeType.Element, "Start", "");
                            XmlNode curveEnd = this.document.CreateNode(XmlNodeType.Element, "End", "");
                            XmlNode curveCenter = this.document.CreateNode(XmlNodeType.Element, "Center", "");
                            curveStart.InnerText = string.Format("{0} {1} {2}", row["sY"], row["sX"], row["sZ"]);
                            curveEnd.InnerText = string.Format("{0} {1} {2}", row["eY"], row["eX"], row["eZ"]);
                            // The centre is 2D from cY and cX. The curve also carries rot, length
                            // and radius copied from the row, unlike AddFeaturesLinesLandXML,
                            // which writes no length.
                            curveCenter.InnerText = string.Format("{0} {1}", row["cY"], row["cX"]);
                            curveElem.AppendChild(curveStart);
                            curveElem.AppendChild(curveCenter);
                            curveElem.AppendChild(curveEnd);
                            node = this.document.CreateAttribute("rot");
                            node.Value = row["rot"].ToString();
                            curveElem.Attributes.Append(node);
                            node = this.document.CreateAttribute("length");
                            node.Value = row["length"].ToString();
                            curveElem.Attributes.Append(node);
                            node = this.document.CreateAttribute("radius");
                            node.Value = row["radius"].ToString();
                            curveElem.Attributes.Append(node);
                            coordGeom.AppendChild(curveElem);
                        }
                    }
                    parcels.AppendChild(parcel);
                    // The progress bar steps twice per parcel table. Returning on a null bar
                    // leaves the current Parcels element unattached, while earlier DataSets stay
                    // in the document.
                    if (Alrinor.expHexml != null)
                    {
                        if (Alrinor.expHexml.toolStripProgressBar1 != null)
                        {
                            Alrinor.expHexml.toolStripProgressBar1.Increment(1);
                            Alrinor.expHexml.toolStripProgressBar1.Increment(1);
                        }
                        else
                        {
                            return null;
                        }
                    }
                }
                // A DataSet with no tables adds nothing to the document.
                if (dataSet[i].Tables.Count > 0)
                {
                    this.document["LandXML"].AppendChild(parcels);
                }
            }
            return newChild;
        }

        /// <summary>
        /// Writes HeXML Parcel elements into HexaNode, one per row of every table, so a table with
        /// three rows yields three Parcel elements with the same name. Each gets an AreaCode with
        /// empty attributes and an OnboardImages child. AddNodeHeXML must run first, and the method
        /// returns null.
        /// </summary>
        public XmlNode AddParcelsHeXML(DataSet dataSet)
        {
            XmlNode newChild = null;
            foreach (DataTable table in dataSet.Tables)
            {
                foreach (DataRow row in table.Rows)
                {
                    Application.DoEvents();
                    Cursor.Current = Cursors.WaitCursor;
                    XmlNode node = this.document.CreateNode(XmlNodeType.Element, "Parcel", "");
                    XmlAttribute attribute = this.document.CreateAttribute("name");
                    attribute.Value = table.TableName;
                    node.Attributes.Append(attribute);
                    // Every AreaCode attribute is written with an empty value. None of them are
                    // read from the row.
                    XmlNode areaCode = this.document.CreateNode(XmlNodeType.Element, "AreaCode", "");
                    attribute = this.document.CreateAttribute("CodeGroup");
                    attribute.Value = "";
                    areaCode.Attributes.Append(attribute);
                    attribute = this.document.CreateAttribute("color");
                    attribute.Value = "";
                    areaCode.Attributes.Append(attribute);
                    attribute = this.document.CreateAttribute("codeDesc");
                    attribute.Value = "";
                    areaCode.Attributes.Append(attribute);
                    attribute = this.document.CreateAttribute("code");
                    attribute.Value = "";
                    areaCode.Attributes.Append(attribute);
                    attribute = this.document.CreateAttribute("style");
                    attribute.Value = "";
                    areaCode.Attributes.Append(attribute);
                    node.AppendChild(areaCode);
                    XmlNode onboardImages = this.document.CreateNode(XmlNodeType.Element, "OnboardImages", "");
                    for (int i = 1; i <= 3; i++)
                    {
                        XmlNode docFileRef = this.document.CreateNode(XmlNodeType.Element, "DocFileRef", "");
                        attribute = this.document.CreateAttribute("name");
                        attribute.Value = "anySimpleType";
                        docFileRef.Attributes.Append(attribute);
                        attribute = this.document.CreateAttribute("location");
                        attribute.Value = "http.//uri" + i;
                        docFileRef.Attributes.Append(attribute);
                        attribute = this.document.CreateAttribute("fileType");
                        attribute.Value = "fileType" + i;
                        docFileRef.Attributes.Append(attribute);
                        attribute = this.document.CreateAttribute("fileFormat");
                        attribute.Value = "fileFormat" + i;
                        docFileRef.Attributes.Append(attribute);
                        attribute = this.document.CreateAttribute("xmlns");
                        attribute.Value = "http://www.landxml.org/schema/LandXML-1.2";
                        docFileRef.Attributes.Append(attribute);
                        onboardImages.AppendChild(docFileRef);
                    }
                    node.AppendChild(onboardImages);
                    this.HexaNode.AppendChild(node);
                }
            }
            return newChild;
        }

        /// <summary>
        /// Writes a Surfaces element with one TIN Surface per DataSet. Each DataSet is read as four
        /// tables in a fixed order: points (id, x, y, z), faces (f1, f2, f3), breaklines (Nr, x, y,
        /// z) and boundaries (Nr, x, y, z, Typ). A surface is kept only when both its points and
        /// its faces have rows. dataSet and Alrinor.expHexml are used without null checks.
        /// </summary>
        public void AddSurfacesLandXML(List<DataSet> dataSet)
        {
            bool flag = false;
            XmlNode newChild = this.document.CreateNode(XmlNodeType.Element, "Surfaces", "");
            bool noSurfaces = true;
            for (int i = 0; i < dataSet.Count; i++)
            {
                Alrinor.expHexml.Refresh();
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
                DataSet set = dataSet[i];
                XmlAttribute node = this.document.CreateAttribute("name");
                XmlNodeList childNodes = this.document.DocumentElement.ChildNodes;
                XmlNode surface = this.document.CreateNode(XmlNodeType.Element, "Surface", "");
                node.Value = set.DataSetName;
                // Spaces in the DataSet name become underscores; for example, "Site A" gives the
                // surface name "Site_A".
                node.Value = node.Value.Replace(" ", "_");
                surface.Attributes.Append(node);
                node = this.document.CreateAttribute("desc");
                node.Value = "";
                surface.Attributes.Append(node);
                XmlNode sourceData = this.document.CreateNode(XmlNodeType.Element, "SourceData", "");
                XmlNode boundaries = this.document.CreateNode(XmlNodeType.Element, "Boundaries", "");
                XmlNode breaklines = this.document.CreateNode(XmlNodeType.Element, "Breaklines", "");
                XmlNode definition = this.document.CreateNode(XmlNodeType.Element, "Definition", "");
                node = this.document.CreateAttribute("surfType");
                node.Value = "TIN";
                definition.Attributes.Append(node);
                XmlNode pnts = this.document.CreateNode(XmlNodeType.Element, "Pnts", "");
                // The tables are taken strictly in collection order through one enumerator, and
                // the MoveNext results are not checked. Reordering the tables in the DataSet
                // changes which table is read as points, faces, breaklines or boundaries.
                IEnumerator enumerator = set.Tables.GetEnumerator();
                enumerator.MoveNext();
                DataTable current = (DataTable)enumerator.Current;
                try
                {
                    foreach (DataRow row in current.Rows)
                    {
                        Application.DoEvents();
                        Cursor.Current = Cursors.WaitCursor;
                        XmlNode pnt = this.document.CreateNode(XmlNodeType.Element, "P", "");
                        node = this.document.CreateAttribute("id");
                        node.Value = row["id"].ToString();
                        pnt.Attributes.Append(node);
                        // The point text is "y x z" with every comma turned into a dot, so
                        // decimal-comma values such as "12,5 3,2 1,0" come out as "12.5 3.2 1.0".
                        string pointCoords = string.Format("{0} {1} {2}", row["y"], row["x"], row["z"]).Replace(",", ".");
                        pnt.InnerText = pointCoords;
                        pnts.AppendChild(pnt);
                    }
                }
                catch (OutOfMemoryException)
                {
                    // On running out of memory the user is asked whether to abort. Yes returns
                    // from the whole method, and the Surfaces element, which is not yet attached,
                    // is lost. No continues with the points collected so far.
                    if (MessageBox.Show("Out of Memory. Do you want to abort ?", "PelsaTia link", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                    {
                        return;
                    }
                    flag = true;
                }
                catch (Exception exception)
                {
                    if (!flag)
                    {
                        // Any other failure is shown with its message, source and stack trace, and
                        // the loop carries on with the next table using what was built before the
                        // error.
                        MessageBox.Show(exception.Message + " " + exception.Source + " " + exception.StackTrace, "PelsaTia Link", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                flag = false;
                // Pnts is attached only when the points table has rows.
                if (current.Rows.Count > 0)
                {
                    definition.AppendChild(pnts);
                }
                // A full garbage collection is forced between the tables to release memory from
                // the large point and face sections before the next one is built.
                GC.Collect();
                XmlNode faces = this.document.CreateNode(XmlNodeType.Element, "Faces", "");
                enumerator.MoveNext();
                DataTable faceTable = (DataTable)enumerator.Current;
                try
                {
                    foreach (DataRow faceRow in faceTable.Rows)
                    {
                        Application.DoEvents();
                        Cursor.Current = Cursors.WaitCursor;
                        XmlNode face = this.document.CreateNode(XmlNodeType.Element, "F", "");
                        // Each face is written as three vertex references, "f1 f2 f3", with no
                        // comma replacement, since these are point ids rather than coordinates.
                        string faceVerts = string.Format("{0} {1} {2}", faceRow["f1"], faceRow["f2"], faceRow["f3"]);
                        face.InnerText = faceVerts;
                        faces.AppendChild(face);
                    }
                }
                catch (OutOfMemoryException)
                {
                    if (MessageBox.Show("Out of Memory. Do you want to abort ?", "PelsaTia Link", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                    {
                        return;
                    }
                    flag = true;
                }
                catch (Exception facesEx)
                {
                    if (!flag)
                    {
                        MessageBox.Show(facesEx.Message + " " + facesEx.Source + " " + facesEx.StackTrace, "PelsaTia Link", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                flag = false;
                if (faceTable.Rows.Count > 0)
                {
                    definition.AppendChild(faces);
                }
                GC.Collect();
                enumerator.MoveNext();
                DataTable breaklineTable = (DataTable)enumerator.Current;
                string breakPnts = "";
                // Breakline rows are grouped by consecutive equal Nr values, starting from lineNr
                // 1. Each change of Nr writes out the group collected so far, and whatever is left
                // after the loop becomes the last breakline.
                int lineNr = 1;
                string lineDesc = null;
                bool hasBreaklines = false;
                try
                {
                    foreach (DataRow breaklineRow in breaklineTable.Rows)
                    {
                        Application.DoEvents();
                        Cursor.Current = Cursors.WaitCursor;
                        // For example, with Nr values 1,1,2,2, the first two rows collect points
                        // and set lineDesc "1". The third row writes breakline "1" and starts the
                        // next group with its own point. The fourth row adds its point and sets
                        // lineDesc "2", and the group is written after the loop.
                        if (Convert.ToInt32(breaklineRow["Nr"]) == lineNr)
                        {
                            hasBreaklines = true;
                            breakPnts = breakPnts + breaklineRow["y"] + " " + breaklineRow["x"] + " " + breaklineRow["z"] + " ";
                            breakPnts = breakPnts.Replace(",", ".");
                            lineDesc = breaklineRow["Nr"].ToString();
                        }
                        else
                        {
                            // lineNr takes the row's actual Nr here, so the groups do not have to
                            // be numbered consecutively.
                            lineNr = Convert.ToInt32(breaklineRow["Nr"]);
                            XmlNode pntList = this.document.CreateNode(XmlNodeType.Element, "PntList3D", "");
                            pntList.InnerText = breakPnts;
                            XmlNode breakline = this.document.CreateNode(XmlNodeType.Element, "Breakline", "");
                            node = this.document.CreateAttribute("brkType");
                            node.Value = "standard";
                            breakline.Attributes.Append(node);
                            node = this.document.CreateAttribute("desc");
                            node.Value = lineDesc;
                            breakline.Attributes.Append(node);
                            breakline.AppendChild(pntList);
                            breaklines.AppendChild(breakline);
                            breakPnts = "";
                            // The row that triggered the change starts the new group, so no point
                            // is lost at the boundary between two lines.
                            breakPnts = breakPnts + breaklineRow["y"] + " " + breaklineRow["x"] + " " + breaklineRow["z"] + " ";
                            breakPnts = breakPnts.Replace(",", ".");
                        }
                    }
                }
                catch (OutOfMemoryException)
                {
                    if (MessageBox.Show("Out of Memory. Do you want to abort ?", "PelsaTia Link", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                    {
                        return;
                    }
                    flag = true;
                }
                catch (Exception breaklinesEx)
                {
                    if (!flag)
                    {
                        MessageBox.Show(breaklinesEx.Message + " " + breaklinesEx.Source + " " + breaklinesEx.StackTrace, "PelsaTia Link", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                flag = false;
                // The last group has no following row to trigger its output, so it is written here
                // whenever any points remain.
                if (breakPnts.Length != 0)
                {
                    XmlNode lastPntList = this.document.CreateNode(XmlNodeType.Element, "PntList3D", "");
                    lastPntList.InnerText = breakPnts;
                    XmlNode lastBreakline = this.document.CreateNode(XmlNodeType.Element, "Breakline", "");
                    node = this.document.CreateAttribute("brkType");
                    node.Value = "standard";
                    lastBreakline.Attributes.Append(node);
                    node = this.document.CreateAttribute("desc");
                    node.Value = lineDesc;
                    lastBreakline.Attributes.Append(node);
                    lastBreakline.AppendChild(lastPntList);
                    breaklines.AppendChild(lastBreakline);
                }
                enumerator.MoveNext();
                DataTable boundaryTable = (DataTable)enumerator.Current;
                string boundPnts = "";
                string boundaryType = "";
                // Boundaries are grouped like breaklines, but boundaryNr only goes up by one on
                // each change instead of taking the row's Nr. The groups are expected to be
                // numbered 1, 2, 3 and so on in row order.
                int boundaryNr = 1;
                bool hasBoundaries = false;
                GC.Collect();
                try
                {
                    foreach (DataRow boundaryRow in boundaryTable.Rows)
                    {
                        if (Convert.ToInt32(boundaryRow["Nr"]) == boundaryNr)
                        {
                            hasBoundaries = true;
                            boundPnts = boundPnts + boundaryRow["y"] + " " + boundaryRow["x"] + " " + boundaryRow["z"] + " ";
                            boundPnts = boundPnts.Replace(",", ".");
                        }
                        else
                        {
                            // The boundary written here uses boundaryType, which still holds the
                            // Typ of the previous row, that is, the last row of the group being
                            // closed.
                            boundaryNr++;
                            XmlNode boundPntList = this.document.CreateNode(XmlNodeType.Element, "PntList3D", "");
                            boundPntList.InnerText = boundPnts;
                            XmlNode boundary = this.document.CreateNode(XmlNodeType.Element, "Boundary", "");
                            node = this.document.CreateAttribute("bndType");
                            node.Value = boundaryType;
                            boundary.Attributes.Append(node);
                            node = this.document.CreateAttribute("edgeTrim");
                            node.Value = "false";
                            boundary.Attributes.Append(node);
                            boundary.AppendChild(boundPntList);
                            boundaries.AppendChild(boundary);
                            boundPnts = "";
                            boundPnts = boundPnts + boundaryRow["y"] + " " + boundaryRow["x"] + " " + boundaryRow["z"] + " ";
                            boundPnts = boundPnts.Replace(",", ".");
                        }
                        // Typ is read after the group check, so for example Nr values 1,1,2 write
                        // boundary 1 with the second row's Typ, and the final boundary with the
                        // third row's Typ.
                        boundaryType = boundaryRow["Typ"].ToString();
                    }
                }
                catch (OutOfMemoryException)
                {
                    if (MessageBox.Show("Out of Memory. Do you want to abort ?", "PelsaTia Link", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                    {
                        return;
                    }
                    flag = true;
                }
                catch (Exception boundariesEx)
                {
                    if (!flag)
                    {
                        MessageBox.Show(boundariesEx.Message + " " + boundariesEx.Source + " " + boundariesEx.StackTrace, "VELROVEL_LandXML.dll LandXmlWriter.AddSurface()", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                // As with breaklines, the last boundary group is written after the loop.
                if (boundPnts.Length != 0)
                {
                    XmlNode lastBoundPnts = this.document.CreateNode(XmlNodeType.Element, "PntList3D", "");
                    lastBoundPnts.InnerText = boundPnts;
                    XmlNode lastBoundary = this.document.CreateNode(XmlNodeType.Element, "Boundary", "");
                    node = this.document.CreateAttribute("bndType");
                    node.Value = boundaryType;
                    lastBoundary.Attributes.Append(node);
                    node = this.document.CreateAttribute("edgeTrim");
                    node.Value = "false";
                    lastBoundary.Attributes.Append(node);
                    lastBoundary.AppendChild(lastBoundPnts);
                    boundaries.AppendChild(lastBoundary);
                }
                // SourceData is attached only if at least one boundary or breakline group was
                // started by a matching Nr. Boundaries come before Breaklines in it.
                if (hasBoundaries)
                {
                    sourceData.AppendChild(boundaries);
                }
                if (hasBreaklines)
                {
                    sourceData.AppendChild(breaklines);
                }
                if (hasBoundaries || hasBreaklines)
                {
                    surface.AppendChild(sourceData);
                }
                // Both points and faces must be present for the TIN definition and the surface to
                // be kept, and the noSurfaces flag records that at least one was.
                if ((current.Rows.Count > 0) && (faceTable.Rows.Count > 0))
                {
                    noSurfaces = false;
                    surface.AppendChild(definition);
                    newChild.AppendChild(surface);
                }
                // The progress bar steps once per DataSet. A null bar with a set Alrinor.expHexml
                // ends the method before Surfaces is attached.
                if (Alrinor.expHexml != null)
                {
                    if (Alrinor.expHexml.toolStripProgressBar1 != null)
                    {
                        Alrinor.expHexml.toolStripProgressBar1.Increment(1);
                    }
                    else
                    {
                        return;
                    }
                }
            }
            // Surfaces is attached only when at least one surface had both points and faces.
            if ((dataSet.Count > 0) && !noSurfaces)
            {
                this.document["LandXML"].AppendChild(newChild);
            }
        }

        /// <summary>
        /// Saves the whole document to fileName and returns true only if Save completed. Any
        /// exception is reported in a message box instead of being thrown, and the method then
        /// returns false.
        /// </summary>
        public bool Write()
        {
            bool saved = false;
            bool outOfMemory = false;
            try
            {
                this.document.Save(this.fileName);
                saved = true;
            }
            catch (OutOfMemoryException)
            {
                MessageBox.Show("No Memory", "DraroLia2013.dll", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                outOfMemory = true;
            }
            catch (Exception exception)
            {
                if (!outOfMemory)
                {
                    MessageBox.Show(exception.Message + " " + exception.Source + " " + exception.StackTrace, "DraroLia2013.dll", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            return saved;
        }

        /// <summary>
        /// Empties the document and the extension element and drops both references, so that the
        /// tree can be garbage collected. Every method except Write and FreeMem dereferences
        /// document or HexaNode afterwards and would fail, so the writer is finished after this
        /// call.
        /// </summary>
        public void FreeMem()
        {
            if (this.document != null)
            {
                this.document.RemoveAll();
                this.document = null;
            }
            if (this.HexaNode != null)
            {
                this.HexaNode.RemoveAll();
                this.HexaNode = null;
            }
        }

        /// <summary>
        /// Attaches CrossSects to root-level Alignment elements whose names match "CrossSect"
        /// tables in the given DataSets. It must run after the alignments are in the document.
        /// dataSetCrossSects, stringLines and Alrinor.expHexml are used without null checks.
        /// </summary>
        public void addCrossSectLanDXML(List<DataSet> dataSetCrossSects, List<string> stringLines)
        {
            for (int i = 0; i < dataSetCrossSects.Count; i++)
            {
                Alrinor.expHexml.Refresh();
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
                DataSet set = dataSetCrossSects[i];
                if (set.Tables.Count != 0)
                {
                    foreach (XmlNode node in this.document.DocumentElement.ChildNodes)
                    {
                        Application.DoEvents();
                        Cursor.Current = Cursors.WaitCursor;
                        if (node.Name.Equals("Alignments"))
                        {
                            foreach (XmlNode aligChild in node.ChildNodes)
                            {
                                XmlNode alignment;
                                Application.DoEvents();
                                Cursor.Current = Cursors.WaitCursor;
                                if (aligChild.Name.Equals("Alignment"))
                                {
                                    alignment = aligChild;
                                    string aligName = aligChild.Attributes["name"].Value.ToString();
                                    foreach (DataTable table in set.Tables)
                                    {
                                        Application.DoEvents();
                                        Cursor.Current = Cursors.WaitCursor;
                                        // Only tables whose names start with "CrossSect" are
                                        // considered; the "CrossSect " prefix is removed to get
                                        // the alignment name.
                                        if (table.TableName.StartsWith("CrossSect"))
                                        {
                                            string sectName = table.TableName.Replace("CrossSect ", "");
                                            // Names of 16 characters or more are cut to their
                                            // first 16; for example, "CrossSect ABCDEFGHIJKLMNOPQ"
                                            // matches an alignment named "ABCDEFGHIJKLMNOP".
                                            if (sectName.Length >= 0x10)
                                            {
                                                sectName = sectName.Substring(0, 0x10);
                                            }
                                            // Alignments listed as string lines never get cross
                                            // sections, even when their names match.
                                            if (aligName.Equals(sectName) && !stringLines.Contains(sectName))
                                            {
                                                XmlAttribute attribute;
                                                XmlNode crossSectSurf;
                                                XmlNode pntList2D;
                                                XmlNode crossSects = this.document.CreateNode(XmlNodeType.Element, "CrossSects", "");
                                                for (int j = 0; j < table.Rows.Count; j++)
                                                {
                                                    Application.DoEvents();
                                                    Cursor.Current = Cursors.WaitCursor;
                                                    XmlNode crossSect = this.document.CreateNode(XmlNodeType.Element, "CrossSect", "");
                                                    crossSectSurf = this.document.CreateNode(XmlNodeType.Element, "CrossSectSurf", "");
                                                    crossSect.AppendChild(crossSectSurf);
                                                    attribute = this.document.CreateAttribute("name");
                                                    // Each row becomes one CrossSect holding a single
                                                    // CrossSectSurf, named from the row's CrossSectSurf
                                                    // column, with the station from the station column.
                                                    attribute.Value = table.Rows[j]["CrossSectSurf"].ToString();
                                                    crossSectSurf.Attributes.Append(attribute);
                                                    pntList2D = this.document.CreateNode(XmlNodeType.Element, "PntList2D", "");
                                                    crossSectSurf.AppendChild(pntList2D);
                                                    // The PntList2D cell must hold a List<double>; the
                                                    // cast throws for any other type.
                                                    List<double> list = (List<double>)table.Rows[j]["PntList2D"];
                                                    string pntText = "";
                                                    for (int k = 0; k < list.Count; k++)
                                                    {
                                                        Application.DoEvents();
                                                        Cursor.Current = Cursors.WaitCursor;
                                                        // The values are joined with single spaces and no
                                                        // trailing space, using the current culture; for
                                                        // example, [0, 1.5, 2, 1.4] gives "0 1.5 2 1.4".
                                                        if (k == (list.Count - 1))
                                                        {
                                                            string prevText = pntText;
                                                            double lastValue = list[k];
                                                            pntText = prevText + lastValue.ToString();
                                                        }
                                                        else
                                                        {
                                                            string oldText = pntText;
                                                            double pntValue = list[k];
                                                            pntText = oldText + pntValue.ToString() + " ";
                                                        }
                                                    }
                                                    pntList2D.InnerText = pntText;
                                                    attribute = this.document.CreateAttribute("sta");
                                                    attribute.Value = table.Rows[j]["station"].ToString();
                                                    crossSect.Attributes.Append(attribute);
                                                    crossSects.AppendChild(crossSect);
                                                }
                                                // Only the first matching table is used for each
                                                // alignment. The break stops the table loop even
                                                // when that table was empty and so added nothing.
                                                if (table.Rows.Count > 0)
                                                {
                                                    alignment.AppendChild(crossSects);
                                                }
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds Profile and ProfAlign elements to root-level alignments whose names match a profile
        /// DataSet. Each table of the DataSet becomes a ProfAlign holding PVI, ParaCurve and
        /// CircCurve elements. It must run after the alignments exist, and dataSetProfs, profiles
        /// and Alrinor.expHexml are used without null checks.
        /// </summary>
        public void addProfsLandXML(List<DataSet> dataSetProfs, List<string> profiles)
        {
            for (int n = 0; n < dataSetProfs.Count; n++)
            {
                Alrinor.expHexml.Refresh();
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
                DataSet set = dataSetProfs[n];
                if (set.Tables.Count != 0)
                {
                    foreach (XmlNode node in this.document.DocumentElement.ChildNodes)
                    {
                        Application.DoEvents();
                        Cursor.Current = Cursors.WaitCursor;
                        if (node.Name.Equals("Alignments"))
                        {
                            XmlNodeList list = node.ChildNodes;
                            for (int i = 0; i < list.Count; i++)
                            {
                                XmlNode alignment = list.Item(i);
                                if (alignment.Name.Equals("Alignment"))
                                {
                                    Application.DoEvents();
                                    Cursor.Current = Cursors.WaitCursor;
                                    string aligName = alignment.Attributes["name"].Value.ToString();
                                    string setName = "";
                                    setName = set.DataSetName;
                                    int index = -1;
                                    int digit = 0;
                                    // Removes a trailing "_" plus one digit, trying digits 0 to 9
                                    // in order. "Axis_3" gives base "Axis", but "Axis_12" is left
                                    // whole, because it does not end with "_" followed by a single
                                    // digit.
                                    while (digit <= 9)
                                    {
                                        if (aligName.EndsWith("_" + digit))
                                        {
                                            index = aligName.LastIndexOf("_" + digit);
                                        }
                                        if (index != -1)
                                        {
                                            break;
                                        }
                                        digit++;
                                    }
                                    string baseName = aligName;
                                    if (index > 0)
                                    {
                                        baseName = aligName.Remove(index, aligName.Length - index);
                                    }
                                    string prefixName = "";
                                    // The prefix is the text before the first "=" when "=" is not
                                    // first; for example, "A1=Grade" gives "A1". Otherwise the
                                    // whole base name is used.
                                    int eqPos = baseName.IndexOf("=");
                                    if (eqPos > 0)
                                    {
                                        prefixName = baseName.Remove(eqPos, baseName.Length - eqPos);
                                    }
                                    else
                                    {
                                        prefixName = baseName;
                                    }
                                    // An alignment matches when its prefix equals the DataSet name
                                    // and its base name is among the profiles, or when its full
                                    // name equals the DataSet name.
                                    if ((prefixName.Equals(setName) && profiles.Contains(baseName)) || aligName.Equals(setName))
                                    {
                                        // The Profile element is attached as soon as an alignment
                                        // matches, even if none of the tables below end up adding
                                        // a ProfAlign.
                                        XmlNode parentNode = this.document.CreateNode(XmlNodeType.Element, "Profile", "");
                                        XmlAttribute node5 = this.document.CreateAttribute("name");
                                        node5.Value = aligName;
                                        parentNode.Attributes.Append(node5);
                                        alignment.AppendChild(parentNode);
                                        foreach (DataTable table in set.Tables)
                                        {
                                            string innerText = "";
                                            string profName = table.TableName;
                                            int eqIndex = profName.IndexOf('=');
                                            // The table name after the first "=" is the profile
                                            // name; for example, "Axis=Grade" gives "Grade". A
                                            // name without "=" is kept whole, because IndexOf
                                            // returns -1.
                                            profName = profName.Substring(eqIndex + 1, profName.Length - eqIndex - 1);
                                            // A table is used when the alignment name contains the
                                            // profile name, or when the alignment is one of
                                            // Alrinor.expHexml.main_line.
                                            if (aligName.Contains(profName) || Alrinor.expHexml.main_line.Contains(aligName))
                                            {
                                                XmlNode profAlign = this.document.CreateNode(XmlNodeType.Element, "ProfAlign", "");
                                                node5 = this.document.CreateAttribute("name");
                                                node5.Value = profName;
                                                profAlign.Attributes.Append(node5);
                                                if (table.Rows.Count > 0)
                                                {
                                                    // The first row's Type column marks whether the
                                                    // table is a "Profile" table. An empty table leaves
                                                    // innerText empty.
                                                    innerText = table.Rows[0]["Type"].ToString();
                                                }
                                                // For main-line alignments, only tables typed
                                                // "Profile" are written, unless the profile name
                                                // also appears in the alignment name.
                                                if ((Alrinor.expHexml.main_line.Contains(aligName) && innerText.Equals("Profile")) || aligName.Contains(profName))
                                                {
                                                    foreach (DataRow row in table.Rows)
                                                    {
                                                        Application.DoEvents();
                                                        Cursor.Current = Cursors.WaitCursor;
                                                        XmlNode pvi = this.document.CreateNode(XmlNodeType.Element, "PVI", "");
                                                        XmlNode paraCurve = this.document.CreateNode(XmlNodeType.Element, "ParaCurve", "");
                                                        XmlNode circCurve = this.document.CreateNode(XmlNodeType.Element, "CircCurve", "");
                                                        // Line rows become PVI points, "Parabolic" and
                                                        // "AsymParabolic" rows become ParaCurve elements
                                                        // with a length, and "Arc" rows become CircCurve
                                                        // elements with length and radius. Any other value
                                                        // is skipped.
                                                        if (row["Typ"].Equals("Line"))
                                                        {
                                                            // "station height" is written with commas turned
                                                            // into dots, so "12,5 100,25" becomes "12.5 100.25".
                                                            string pviText = string.Format("{0} {1}", row["station"], row["height"]).Replace(",", ".");
                                                            pvi.InnerText = pviText;
                                                            profAlign.AppendChild(pvi);
                                                        }
                                                        else if (row["Typ"].Equals("Parabolic") || row["Typ"].Equals("AsymParabolic"))
                                                        {
                                                            node5 = this.document.CreateAttribute("length");
                                                            node5.Value = row["length"].ToString().Replace(",", ".");
                                                            paraCurve.Attributes.Append(node5);
                                                            node5 = this.document.CreateAttribute("desc");
                                                            node5.Value = "";
                                                            paraCurve.Attributes.Append(node5);
                                                            string paraText = string.Format("{0} {1}", row["station"], row["height"]).Replace(",", ".");
                                                            paraCurve.InnerText = paraText;
                                                            profAlign.AppendChild(paraCurve);
                                                        }
                                                        else if (row["Typ"].Equals("Arc"))
                                                        {
                                                            node5 = this.document.CreateAttribute("length");
                                                            node5.Value = row["length"].ToString().Replace(",", ".");
                                                            circCurve.Attributes.Append(node5);
                                                            node5 = this.document.CreateAttribute("radius");
                                                            node5.Value = row["radius"].ToString().Replace(",", ".");
                                                            circCurve.Attributes.Append(node5);
                                                            string circText = string.Format("{0} {1}", row["station"], row["height"]).Replace(",", ".");
                                                            circCurve.InnerText = circText;
                                                            profAlign.AppendChild(circCurve);
                                                        }
                                                    }
                                                    parentNode.AppendChild(profAlign);
                                                }
                                            }
                                            // For a main-line alignment the table loop stops after
                                            // the first "Profile"-typed table, so at most one such
                                            // profile is written there.
                                            if (Alrinor.expHexml.main_line.Contains(aligName) && innerText.Equals("Profile"))
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates an Alignment with Line geometry and a PVI profile for each table of each
        /// DataSet, except a table named like its DataSet. It reads everything from dictionaries
        /// stored in the first row: Profile (station to height), IsBreak (station to flag) and
        /// List2D (station to a two-value coordinate). The result goes into every root-level
        /// Alignments element, so one must already exist. Alrinor.expHexml must be set.
        /// </summary>
        public void addAlignmentsLandXMLIrregularLines(List<DataSet> dataSetCor)
        {
            if (dataSetCor != null)
            {
                for (int i = 0; i < dataSetCor.Count; i++)
                {
                    Alrinor.expHexml.Refresh();
                    Application.DoEvents();
                    Cursor.Current = Cursors.WaitCursor;
                    DataSet set = dataSetCor[i];
                    foreach (XmlNode node in this.document.DocumentElement.ChildNodes)
                    {
                        Application.DoEvents();
                        Cursor.Current = Cursors.WaitCursor;
                        if (node.Name.Equals("Alignments"))
                        {
                            XmlNode parentNode = node;
                            foreach (DataTable table in set.Tables)
                            {
                                Application.DoEvents();
                                Cursor.Current = Cursors.WaitCursor;
                                // The table that shares the DataSet's name is skipped.
                                if (!set.DataSetName.Equals(table.TableName))
                                {
                                    XmlNode alignmentNode = this.document.CreateNode(XmlNodeType.Element, "Alignment", "");
                                    XmlAttribute attribute = this.document.CreateAttribute("name");
                                    attribute.Value = table.TableName;
                                    alignmentNode.Attributes.Append(attribute);
                                    if (table.Rows.Count != 0)
                                    {
                                        // The cell must hold a Dictionary<double, double>. The
                                        // alignment's staStart is its first key in the
                                        // dictionary's enumeration order.
                                        Dictionary<double, double> dictionary = (Dictionary<double, double>)table.Rows[0]["Profile"];
                                        attribute = this.document.CreateAttribute("staStart");
                                        IEnumerator enumerator = dictionary.Keys.GetEnumerator();
                                        enumerator.Reset();
                                        if (enumerator.MoveNext())
                                        {
                                            try
                                            {
                                                attribute.Value = enumerator.Current.ToString();
                                            }
                                            catch (Exception exception)
                                            {
                                                MessageBox.Show(exception.StackTrace + "\n" + exception.Message + "\n" + enumerator.Current.ToString());
                                            }
                                            alignmentNode.Attributes.Append(attribute);
                                            attribute = this.document.CreateAttribute("length");
                                            attribute.Value = table.Rows[0]["length"].ToString();
                                            // length is parsed with the current culture. An
                                            // alignment whose length is not above zero is never
                                            // attached.
                                            if (Convert.ToDouble(attribute.Value) > 0.0)
                                            {
                                                alignmentNode.Attributes.Append(attribute);
                                                XmlNode coordGeomNode = this.document.CreateNode(XmlNodeType.Element, "CoordGeom", "");
                                                Dictionary<double, bool> isBreak = (Dictionary<double, bool>)table.Rows[0]["IsBreak"];
                                                XmlNode newChild = this.document.CreateNode(XmlNodeType.Element, "Line", "");
                                                attribute = this.document.CreateAttribute("staStart");
                                                // Two enumerators advance side by side: Profile keys
                                                // give each line's start station, and List2D keys
                                                // give the end point. Each line runs from one
                                                // station's coordinates to the next List2D station's
                                                // coordinates.
                                                Dictionary<double, double[]> coords2D = (Dictionary<double, double[]>)table.Rows[0]["List2D"];
                                                IEnumerator coordStations = coords2D.Keys.GetEnumerator();
                                                coordStations.Reset();
                                                coordStations.MoveNext();
                                                attribute.Value = enumerator.Current.ToString();
                                                newChild.Attributes.Append(attribute);
                                                XmlNode startElem = this.document.CreateNode(XmlNodeType.Element, "Start", "");
                                                double result = Convert.ToDouble(attribute.Value);
                                                double[] coord = new double[2];
                                                bool startIsBreak = false;
                                                XmlNode profileNode;
                                                XmlAttribute profNameAttr;
                                                try
                                                {
                                                    isBreak.TryGetValue(result, out startIsBreak);
                                                }
                                                catch (Exception breakEx)
                                                {
                                                    MessageBox.Show("Isbreak.TryGetValue(" + breakEx.StackTrace + "\n" + breakEx.Message);
                                                }
                                                // The first line is written only when the first
                                                // station is not a break. Its end is the coordinate
                                                // of the second List2D station.
                                                if (!startIsBreak)
                                                {
                                                    coords2D.TryGetValue(result, out coord);
                                                    startElem.InnerText = string.Format("{0} {1}", coord[0], coord[1]).Replace(",", ".");
                                                    newChild.AppendChild(startElem);
                                                    coordStations.MoveNext();
                                                    result = Convert.ToDouble(coordStations.Current);
                                                    coords2D.TryGetValue(result, out coord);
                                                    XmlNode firstEndElem = this.document.CreateNode(XmlNodeType.Element, "End", "");
                                                    firstEndElem.InnerText = string.Format("{0} {1}", coord[0], coord[1]).Replace(",", ".");
                                                    newChild.AppendChild(firstEndElem);
                                                    coordGeomNode.AppendChild(newChild);
                                                }
                                                try
                                                {
                                                    // Each later Profile station opens a new Line whose
                                                    // staStart is that station. Each step is wrapped
                                                    // separately, so a failure shows a message box and
                                                    // the loop continues.
                                                    while (enumerator.MoveNext())
                                                    {
                                                        double lineSta;
                                                        try
                                                        {
                                                            newChild = this.document.CreateNode(XmlNodeType.Element, "Line", "");
                                                        }
                                                        catch (Exception lineEx)
                                                        {
                                                            MessageBox.Show("lineNode" + lineEx.StackTrace + "\n" + lineEx.Message + "\n");
                                                        }
                                                        try
                                                        {
                                                            attribute = this.document.CreateAttribute("staStart");
                                                        }
                                                        catch (Exception attrEx)
                                                        {
                                                            MessageBox.Show("attName" + attrEx.StackTrace + "\n" + attrEx.Message + "\n");
                                                        }
                                                        try
                                                        {
                                                            attribute.Value = enumerator.Current.ToString();
                                                        }
                                                        catch (Exception staValueEx)
                                                        {
                                                            MessageBox.Show(staValueEx.StackTrace + "\n" + staValueEx.Message + "\n" + enumerator.Current.ToString());
                                                        }
                                                        try
                                                        {
                                                            newChild.Attributes.Append(attribute);
                                                        }
                                                        catch (Exception attrAppendEx)
                                                        {
                                                            MessageBox.Show("lineNode.Attr" + attrAppendEx.StackTrace + "\n" + attrAppendEx.Message + "\n");
                                                        }
                                                        try
                                                        {
                                                            startElem = this.document.CreateNode(XmlNodeType.Element, "Start", "");
                                                        }
                                                        catch (Exception startEx)
                                                        {
                                                            MessageBox.Show("startNode = document.Creat" + startEx.StackTrace + "\n" + startEx.Message + "\n");
                                                        }
                                                        lineSta = Convert.ToDouble(attribute.Value);
                                                        bool staIsBreak = false;
                                                        try
                                                        {
                                                            isBreak.TryGetValue(lineSta, out staIsBreak);
                                                        }
                                                        catch (Exception lineBreakEx)
                                                        {
                                                            MessageBox.Show("Isbreak.TryGetValue(" + lineBreakEx.StackTrace + "\n" + lineBreakEx.Message);
                                                        }
                                                        // A station flagged as a break starts no line; the
                                                        // List2D enumerator is still advanced in the else
                                                        // branch, so both sequences stay aligned.
                                                        if (!staIsBreak)
                                                        {
                                                            double[] startCoord = new double[2];
                                                            bool hasNext;
                                                            try
                                                            {
                                                                // The station is rounded to 8 decimal places before
                                                                // the List2D lookup, so the dictionary key must
                                                                // equal that rounded value. On a miss TryGetValue
                                                                // yields null, and formatting startCoord throws,
                                                                // which is caught and shown.
                                                                lineSta = Math.Round(lineSta, 8);
                                                                coords2D.TryGetValue(lineSta, out startCoord);
                                                            }
                                                            catch (Exception coordEx)
                                                            {
                                                                MessageBox.Show("list2D.TryGetValue" + coordEx.StackTrace + "\n" + coordEx.Message);
                                                            }
                                                            try
                                                            {
                                                                startElem.InnerText = string.Format("{0} {1}", startCoord[0], startCoord[1]).Replace(",", ".");
                                                            }
                                                            catch (Exception startTextEx)
                                                            {
                                                                MessageBox.Show("Inner text" + startTextEx.StackTrace + "\n" + startTextEx.Message + "\n");
                                                            }
                                                            try
                                                            {
                                                                newChild.AppendChild(startElem);
                                                            }
                                                            catch (Exception startAppendEx)
                                                            {
                                                                MessageBox.Show("lineNode.AppendChi" + startAppendEx.StackTrace + "\n" + startAppendEx.Message + "\n");
                                                            }
                                                            hasNext = false;
                                                            try
                                                            {
                                                                // When List2D has no further station, the open Line
                                                                // gets no End and is not added to CoordGeom.
                                                                hasNext = coordStations.MoveNext();
                                                            }
                                                            catch (Exception moveNextEx)
                                                            {
                                                                MessageBox.Show("bNex stationList2d.MoveNext" + moveNextEx.StackTrace + "\n" + moveNextEx.Message + "\n");
                                                            }
                                                            if (hasNext)
                                                            {
                                                                try
                                                                {
                                                                    result = Convert.ToDouble(coordStations.Current);
                                                                    bool endIsBreak = false;
                                                                    isBreak.TryGetValue(result, out endIsBreak);
                                                                    if (endIsBreak || !endIsBreak)
                                                                    {
                                                                        coords2D.TryGetValue(result, out coord);
                                                                        XmlNode endElem = this.document.CreateNode(XmlNodeType.Element, "End", "");
                                                                        endElem.InnerText = string.Format("{0} {1}", coord[0], coord[1]).Replace(",", ".");
                                                                        newChild.AppendChild(endElem);
                                                                        coordGeomNode.AppendChild(newChild);
                                                                    }
                                                                }
                                                                catch (Exception endEx)
                                                                {
                                                                    MessageBox.Show("bnext" + endEx.StackTrace + "\n" + endEx.Message + "\n");
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            try
                                                            {
                                                                coordStations.MoveNext();
                                                            }
                                                            catch (Exception skipEx)
                                                            {
                                                                MessageBox.Show("stationList2D.MoveNext()" + skipEx.StackTrace + "\n" + skipEx.Message + "\n");
                                                            }
                                                        }
                                                    }
                                                }
                                                catch (Exception linesEx)
                                                {
                                                    MessageBox.Show(linesEx.StackTrace + "\n" + linesEx.Message);
                                                }
                                                alignmentNode.AppendChild(coordGeomNode);
                                                parentNode.AppendChild(alignmentNode);
                                                profileNode = this.document.CreateNode(XmlNodeType.Element, "Profile", "");
                                                XmlNode profAlignNode = this.document.CreateNode(XmlNodeType.Element, "ProfAlign", "");
                                                profNameAttr = this.document.CreateAttribute("name");
                                                profNameAttr.Value = "";
                                                profAlignNode.Attributes.Append(profNameAttr);
                                                // The Profile enumerator is reset so that every
                                                // station is read again, this time to build the PVI
                                                // list.
                                                enumerator.Reset();
                                                enumerator.MoveNext();
                                                for (int j = 0; j < dictionary.Count; j++)
                                                {
                                                    XmlNode pviNode = this.document.CreateNode(XmlNodeType.Element, "PVI", "");
                                                    double key = (double)enumerator.Current;
                                                    double pviElev;
                                                    dictionary.TryGetValue(key, out pviElev);
                                                    pviNode.InnerText = string.Format("{0} {1}", key.ToString(), pviElev.ToString()).Replace(",", ".");
                                                    bool pviIsBreak = false;
                                                    isBreak.TryGetValue(key, out pviIsBreak);
                                                    // Break stations are left out of the profile, except
                                                    // the last entry, which is always kept so the
                                                    // profile reaches the end of the alignment.
                                                    if (!pviIsBreak || (j == (dictionary.Count - 1)))
                                                    {
                                                        profAlignNode.AppendChild(pviNode);
                                                    }
                                                    enumerator.MoveNext();
                                                }
                                                profileNode.AppendChild(profAlignNode);
                                                alignmentNode.AppendChild(profileNode);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes a root-level Alignments element with one Alignment per table of each DataSet,
        /// built from rows of Line, Arc and Spiral elements. Whether a table is written depends on
        /// aligNames, profiles, corridorsAlig, Alrinor.expHexml.main_line and the corridor and alig
        /// switches. The profiles list is changed in place, which the caller will see. dataSetAlig,
        /// profiles and Alrinor.expHexml are used without null checks.
        /// </summary>
        public void addAlignmentsLandXML(List<DataSet> dataSetAlig, List<string> aligNames, bool corridor, bool alig, List<string> profiles, List<string> corridorsAlig)
        {
            bool hasElements = false;
            bool aligAdded = false;
            XmlNode parentNode = null;
            for (int i = 0; i < dataSetAlig.Count; i++)
            {
                Alrinor.expHexml.Refresh();
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
                DataSet set = dataSetAlig[i];
                // One Alignments element is created on the first DataSet and reused for all later
                // ones.
                if (parentNode == null)
                {
                    parentNode = this.document.CreateNode(XmlNodeType.Element, "Alignments", "");
                    XmlAttribute node = this.document.CreateAttribute("name");
                    node.Value = "";
                    parentNode.Attributes.Append(node);
                }
                // Each entry in profiles loses one trailing "_" plus digit, and the result is
                // stored back into the caller's list. Because this runs once per DataSet, "A_1_2"
                // becomes "A_1" after the first DataSet and "A" after the second.
                for (int profIndex = 0; profIndex < profiles.Count; profIndex++)
                {
                    string profileName = profiles[profIndex];
                    int index = -1;
                    int profDigit = 0;
                    while (profDigit <= 9)
                    {
                        if (profileName.EndsWith("_" + profDigit))
                        {
                            index = profileName.LastIndexOf("_" + profDigit);
                        }
                        if (index != -1)
                        {
                            break;
                        }
                        profDigit++;
                    }
                    if (index > 0)
                    {
                        profileName = profileName.Remove(index, profileName.Length - index);
                    }
                    profiles[profIndex] = profileName;
                }
                double aligLength = 0.0;
                bool flag3 = true;
                // prefixMatches counts, within one DataSet, the tables whose names start with a
                // corridor main line. An exact main-line match resets it to 0.
                int prefixMatches = 0;
                foreach (DataTable table in set.Tables)
                {
                    // flag3 marks an alignment written by default, and flag4 marks one selected by
                    // a match. Each table is written only if its length is above zero and either
                    // flag3 is still true or flag4 is set.
                    flag3 = true;
                    Application.DoEvents();
                    Cursor.Current = Cursors.WaitCursor;
                    XmlNode newChild = this.document.CreateNode(XmlNodeType.Element, "Alignment", "");
                    XmlAttribute node2 = this.document.CreateAttribute("name");
                    node2.Value = table.TableName;
                    int suffixPos = -1;
                    int aligDigit = 0;
                    // The same single-digit "_N" suffix removal as for profiles gives baseName,
                    // which is compared with profiles and main lines.
                    while (aligDigit <= 9)
                    {
                        if (node2.Value.EndsWith("_" + aligDigit))
                        {
                            suffixPos = node2.Value.LastIndexOf("_" + aligDigit);
                        }
                        if (suffixPos != -1)
                        {
                            break;
                        }
                        aligDigit++;
                    }
                    string baseName = node2.Value;
                    if (suffixPos > 0)
                    {
                        baseName = node2.Value.Remove(suffixPos, node2.Value.Length - suffixPos);
                    }
                    bool flag4 = false;
                    // With aligNames null, none of the checks below run, flag3 stays true, and
                    // every table of positive length is written.
                    if (aligNames != null)
                    {
                        if (aligNames.Count > 0)
                        {
                            for (int index = 0; index < aligNames.Count; index++)
                            {
                                string aligName = aligNames[index];
                                // A name counts as matching when the table name equals it, or
                                // starts with it and has a base name listed in profiles.
                                if ((node2.Value.StartsWith(aligName) && profiles.Contains(baseName)) || node2.Value.Equals(aligName))
                                {
                                    bool flag5 = false;
                                    for (int mainIdx = 0; mainIdx < Alrinor.expHexml.main_line.Count; mainIdx++)
                                    {
                                        string mainAlig = Alrinor.expHexml.main_line[mainIdx];
                                        // An exact corridor main line is dropped when corridor is
                                        // true; otherwise it is marked to skip through flag5.
                                        if (mainAlig.Equals(aligName) && (corridorsAlig.Contains(mainAlig) && node2.Value.Equals(aligName)))
                                        {
                                            prefixMatches = 0;
                                            if (corridor)
                                            {
                                                flag5 = false;
                                                flag3 = false;
                                                break;
                                            }
                                            flag5 = true;
                                            flag3 = false;
                                            break;
                                        }
                                        // A table that extends a corridor main line (for example
                                        // "A_1" for "A") counts as a prefix match. With alig set,
                                        // the scan stops here without marking the table to skip.
                                        if (mainAlig.Equals(aligName) && (corridorsAlig.Contains(mainAlig) && node2.Value.StartsWith(aligName)))
                                        {
                                            prefixMatches++;
                                            if (alig)
                                            {
                                                flag5 = false;
                                                break;
                                            }
                                            flag5 = true;
                                            flag3 = false;
                                            break;
                                        }
                                        // When the base name is a known profile (and either
                                        // corridor is off or alig is on), or alig is on and the
                                        // name equals a non-main-line entry, the table is not
                                        // marked to skip. Every other case marks it through flag5.
                                        if ((!corridor && profiles.Contains(baseName)) || (alig && profiles.Contains(baseName)))
                                        {
                                            flag5 = false;
                                            flag3 = false;
                                        }
                                        else if ((alig && node2.Value.Equals(aligName)) && !Alrinor.expHexml.main_line.Contains(aligName))
                                        {
                                            flag5 = false;
                                            flag3 = false;
                                        }
                                        else
                                        {
                                            flag5 = true;
                                            flag3 = false;
                                        }
                                    }
                                    // A name marked to skip moves on to the next name without the
                                    // corridor check below. An unmarked match sets flag4 and ends
                                    // the search.
                                    if (flag5)
                                    {
                                        continue;
                                    }
                                    flag3 = false;
                                    flag4 = true;
                                    break;
                                }
                                // For a name that does not match, the table can still be selected
                                // in corridor mode when its base name is a main line listed in
                                // corridorsAlig. In every path flag3 is cleared, so a non-empty
                                // aligNames always relies on flag4.
                                if (corridor)
                                {
                                    for (int corIdx = 0; corIdx < Alrinor.expHexml.main_line.Count; corIdx++)
                                    {
                                        string corLine = Alrinor.expHexml.main_line[corIdx];
                                        if (corLine.Equals(baseName) && corridorsAlig.Contains(corLine))
                                        {
                                            flag3 = false;
                                            flag4 = true;
                                            break;
                                        }
                                    }
                                    flag3 = false;
                                }
                                else
                                {
                                    flag3 = false;
                                }
                            }
                        }
                        else
                        {
                            // With aligNames empty, only main lines decide. An exact corridor main
                            // line is selected when corridor is true. A prefix match is selected
                            // only from the second such table in the DataSet on; for example, with
                            // main line "A", tables "A_1" and "A_2" give counts 1 and 2, so only
                            // "A_2" is selected.
                            for (int lineIdx = 0; lineIdx < Alrinor.expHexml.main_line.Count; lineIdx++)
                            {
                                string mainName = Alrinor.expHexml.main_line[lineIdx];
                                if (mainName.Equals(node2.Value) && corridorsAlig.Contains(mainName))
                                {
                                    prefixMatches = 0;
                                    if (corridor)
                                    {
                                        flag3 = false;
                                        flag4 = true;
                                        break;
                                    }
                                    flag3 = false;
                                    flag4 = false;
                                    break;
                                }
                                if (node2.Value.StartsWith(mainName) && corridorsAlig.Contains(mainName))
                                {
                                    prefixMatches++;
                                    if (corridor)
                                    {
                                        if (prefixMatches >= 2)
                                        {
                                            flag3 = false;
                                            flag4 = true;
                                            break;
                                        }
                                        flag3 = false;
                                        flag4 = false;
                                        break;
                                    }
                                    flag3 = false;
                                    break;
                                }
                                // Each main line checked clears flag3, so with main_line empty the
                                // table stays written by default.
                                flag3 = false;
                            }
                        }
                    }
                    newChild.Attributes.Append(node2);
                    node2 = this.document.CreateAttribute("staStart");
                    // The first row must have the columns "sta Start" and LengthAlig. An empty
                    // table throws here, and LengthAlig also decides below whether the alignment
                    // is kept.
                    node2.Value = table.Rows[0]["sta Start"].ToString();
                    newChild.Attributes.Append(node2);
                    node2 = this.document.CreateAttribute("length");
                    node2.Value = table.Rows[0]["LengthAlig"].ToString();
                    aligLength = Convert.ToDouble(table.Rows[0]["LengthAlig"].ToString());
                    newChild.Attributes.Append(node2);
                    XmlNode coordGeomNode = this.document.CreateNode(XmlNodeType.Element, "CoordGeom", "");
                    foreach (DataRow current in table.Rows)
                    {
                        XmlNode node4;
                        Application.DoEvents();
                        Cursor.Current = Cursors.WaitCursor;
                        string elemType = null;
                        elemType = current["Type"].ToString();
                        // Rows of type "Line", "Arc" and "Spiral" become geometry elements. Rows
                        // of any other type are ignored, and each written row sets hasElements.
                        if (elemType.Equals("Line"))
                        {
                            hasElements = true;
                            node4 = this.document.CreateNode(XmlNodeType.Element, "Line", "");
                            node2 = this.document.CreateAttribute("staStart");
                            // Numeric values are written from their string form with commas turned
                            // into dots, so values from decimal-comma cultures come out with a
                            // dot.
                            node2.Value = current["elmStaStart"].ToString().Replace(",", ".");
                            node4.Attributes.Append(node2);
                            node2 = this.document.CreateAttribute("length");
                            node2.Value = current["Length"].ToString().Replace(",", ".");
                            node4.Attributes.Append(node2);
                            node2 = this.document.CreateAttribute("dir");
                            node2.Value = current["Direction"].ToString().Replace(",", ".");
                            node4.Attributes.Append(node2);
                            XmlNode lineStartNode = this.document.CreateNode(XmlNodeType.Element, "Start", "");
                            lineStartNode.InnerText = string.Format("{0} {1}", current["Start y"], current["Start x"]).Replace(",", ".");
                            node4.AppendChild(lineStartNode);
                            XmlNode lineEndNode = this.document.CreateNode(XmlNodeType.Element, "End", "");
                            lineEndNode.InnerText = string.Format("{0} {1}", current["End y"], current["End x"]).Replace(",", ".");
                            node4.AppendChild(lineEndNode);
                            coordGeomNode.AppendChild(node4);
                        }
                        else if (elemType.Equals("Arc"))
                        {
                            hasElements = true;
                            node4 = this.document.CreateNode(XmlNodeType.Element, "Curve", "");
                            node2 = this.document.CreateAttribute("staStart");
                            node2.Value = current["elmStaStart"].ToString().Replace(",", ".");
                            node4.Attributes.Append(node2);
                            node2 = this.document.CreateAttribute("length");
                            node2.Value = current["Length"].ToString().Replace(",", ".");
                            node4.Attributes.Append(node2);
                            node2 = this.document.CreateAttribute("rot");
                            // The Radius sign gives the direction: a positive value writes "cw", a
                            // negative one "ccw", and zero leaves rot empty. The stored radius is
                            // the absolute value, so -250 gives rot "ccw" and radius "250".
                            // double.Parse uses the current culture.
                            double arcRadius = double.Parse(current["Radius"].ToString());
                            if (arcRadius > 0.0)
                            {
                                node2.Value = "cw";
                            }
                            else if (arcRadius < 0.0)
                            {
                                node2.Value = "ccw";
                            }
                            node4.Attributes.Append(node2);
                            node2 = this.document.CreateAttribute("crvType");
                            node2.Value = "arc";
                            node4.Attributes.Append(node2);
                            node2 = this.document.CreateAttribute("radius");
                            node2.Value = Convert.ToString(Math.Abs(arcRadius)).Replace(",", ".");
                            node4.Attributes.Append(node2);
                            XmlNode arcStartNode = this.document.CreateNode(XmlNodeType.Element, "Start", "");
                            arcStartNode.InnerText = string.Format("{0} {1}", current["Start y"], current["Start x"]).Replace(",", ".");
                            node4.AppendChild(arcStartNode);
                            XmlNode arcCenterNode = this.document.CreateNode(XmlNodeType.Element, "Center", "");
                            // The Center element is written unless both Mid columns read exactly
                            // "0". PI is always written.
                            if (!current["Mid y"].ToString().Equals("0") || !current["Mid x"].ToString().Equals("0"))
                            {
                                arcCenterNode.InnerText = string.Format("{0} {1}", current["Mid y"], current["Mid x"]).Replace(",", ".");
                                node4.AppendChild(arcCenterNode);
                            }
                            XmlNode arcEndNode = this.document.CreateNode(XmlNodeType.Element, "End", "");
                            arcEndNode.InnerText = string.Format("{0} {1}", current["End y"], current["End x"]).Replace(",", ".");
                            node4.AppendChild(arcEndNode);
                            XmlNode arcPiNode = this.document.CreateNode(XmlNodeType.Element, "PI", "");
                            arcPiNode.InnerText = string.Format("{0} {1}", current["Pi y"], current["Pi x"]).Replace(",", ".");
                            node4.AppendChild(arcPiNode);
                            coordGeomNode.AppendChild(node4);
                        }
                        else if (elemType.Equals("Spiral"))
                        {
                            hasElements = true;
                            node4 = this.document.CreateNode(XmlNodeType.Element, "Spiral", "");
                            node2 = this.document.CreateAttribute("staStart");
                            node2.Value = current["elmStaStart"].ToString().Replace(",", ".");
                            node4.Attributes.Append(node2);
                            node2 = this.document.CreateAttribute("desc");
                            node2.Value = "";
                            node4.Attributes.Append(node2);
                            node2 = this.document.CreateAttribute("length");
                            node2.Value = current["Length"].ToString().Replace(",", ".");
                            node4.Attributes.Append(node2);
                            node2 = this.document.CreateAttribute("radiusStart");
                            node2.Value = current["radiusStart"].ToString().Replace(",", ".");
                            node4.Attributes.Append(node2);
                            node2 = this.document.CreateAttribute("radiusEnd");
                            node2.Value = current["radiusEnd"].ToString().Replace(",", ".");
                            node4.Attributes.Append(node2);
                            node2 = this.document.CreateAttribute("rot");
                            // The sign of the Ubergang column sets the spiral's direction. Zero
                            // counts as "cw", unlike arcs, where a zero radius leaves the
                            // direction empty.
                            double transition = double.Parse(current["Ubergang"].ToString());
                            if (transition > 0.0)
                            {
                                node2.Value = "cw";
                            }
                            else if (transition < 0.0)
                            {
                                node2.Value = "ccw";
                            }
                            else
                            {
                                node2.Value = "cw";
                            }
                            node4.Attributes.Append(node2);
                            node2 = this.document.CreateAttribute("spiType");
                            node2.Value = current["SpiType"].ToString();
                            node4.Attributes.Append(node2);
                            XmlNode spiStartNode = this.document.CreateNode(XmlNodeType.Element, "Start", "");
                            spiStartNode.InnerText = string.Format("{0} {1}", current["Start y"], current["Start x"]).Replace(",", ".");
                            node4.AppendChild(spiStartNode);
                            XmlNode spiPiNode = this.document.CreateNode(XmlNodeType.Element, "PI", "");
                            spiPiNode.InnerText = string.Format("{0} {1}", current["PI y"], current["PI x"]).Replace(",", ".");
                            node4.AppendChild(spiPiNode);
                            XmlNode spiEndNode = this.document.CreateNode(XmlNodeType.Element, "End", "");
                            spiEndNode.InnerText = string.Format("{0} {1}", current["End y"], current["End x"]).Replace(",", ".");
                            node4.AppendChild(spiEndNode);
                            coordGeomNode.AppendChild(node4);
                        }
                    }
                    // A table is written only with a LengthAlig above zero and either flag4 with
                    // flag3 cleared, or flag3 still set.
                    if (aligLength > 0.0)
                    {
                        if (flag4 && !flag3)
                        {
                            newChild.AppendChild(coordGeomNode);
                            parentNode.AppendChild(newChild);
                            aligAdded = true;
                        }
                        else if (flag3)
                        {
                            newChild.AppendChild(coordGeomNode);
                            parentNode.AppendChild(newChild);
                            aligAdded = true;
                        }
                    }
                    // Once any alignment has been written, aligAdded stays true, so every later
                    // table moves the progress bar two steps. A null bar ends the method before
                    // Alignments is attached for the current DataSet.
                    if (aligAdded && (Alrinor.expHexml != null))
                    {
                        if (Alrinor.expHexml.toolStripProgressBar1 != null)
                        {
                            Alrinor.expHexml.toolStripProgressBar1.Increment(1);
                            Alrinor.expHexml.toolStripProgressBar1.Increment(1);
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                // Alignments is attached after a DataSet with tables once any geometry row and any
                // alignment have been written.
                if ((set.Tables.Count > 0) && hasElements)
                {
                    if (aligAdded)
                    {
                        this.document["LandXML"].AppendChild(parentNode);
                    }
                }
            }
        }

        /// <summary>
        /// Shortens and cleans the names of alignments, profiles, display lines and string-line
        /// layers already in the document. Each name keeps its text after the first "=" and its
        /// last 16 characters, with spaces turned into underscores. A repeat that ends in "_1" is
        /// renamed to end in "_2", and the last such rename is carried into "AL" layer references.
        /// It must run after the alignment, profile and layer methods.
        /// </summary>
        public void substringAlignments16CharMaxNoBlank()
        {
            List<string> list = new List<string>();
            string item = "";
            string replacementName = "";
            // The first half handles root-level Alignments; the second half handles those under
            // the extension element, along with their display attributes and layers.
            XmlNodeList alignmentsList = this.document.SelectNodes("/LandXML/Alignments");
            for (int i = 0; i < alignmentsList.Count; i++)
            {
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
                XmlNode alignmentsNode = alignmentsList.Item(i);
                if (alignmentsNode.Name.Equals("Alignments"))
                {
                    XmlNodeList alignmentsChildren = alignmentsNode.ChildNodes;
                    for (int j = 0; j < alignmentsChildren.Count; j++)
                    {
                        if ((j % 2) == 0)
                        {
                            Application.DoEvents();
                        }
                        Cursor.Current = Cursors.WaitCursor;
                        XmlNode alignmentNode = alignmentsChildren.Item(j);
                        if (alignmentNode.Name.Equals("Alignment"))
                        {
                            Application.DoEvents();
                            Cursor.Current = Cursors.WaitCursor;
                            string str3 = alignmentNode.Attributes["name"].Value.ToString();
                            // For example, "Proj=Main Road Axis North" keeps "Main Road Axis
                            // North" (20 characters), then its last 16, " Road Axis North", which
                            // becomes "_Road_Axis_North".
                            int index = str3.IndexOf('=');
                            if (index > 0)
                            {
                                str3 = str3.Substring(index + 1, (str3.Length - index) - 1);
                            }
                            if (str3.Length > 0x10)
                            {
                                str3 = str3.Remove(0, str3.Length - 0x10);
                            }
                            str3 = str3.Replace(" ", "_");
                            // A name already seen that ends in "_1" is changed to "_2", and item
                            // and replacementName record the pair for fixing layer references
                            // later. A repeat with any other ending is kept unchanged.
                            if (list.Contains(str3))
                            {
                                item = str3;
                                if (str3.EndsWith("_1"))
                                {
                                    str3 = str3.Remove(str3.Length - 2, 2);
                                    str3 = str3 + "_2";
                                    replacementName = str3;
                                }
                            }
                            // The cleaned name is recorded and written back, so later alignments
                            // are checked against the final names.
                            list.Add(str3);
                            alignmentNode.Attributes["name"].Value = str3;
                            XmlNodeList alignChildren = alignmentNode.ChildNodes;
                            for (int k = 0; k < alignChildren.Count; k++)
                            {
                                XmlNode alignChild = alignChildren.Item(k);
                                // Profile names are cut to their last 16 characters, with spaces
                                // changed to underscores.
                                if (alignChild.Name.Equals("Profile"))
                                {
                                    string innerText = null;
                                    try
                                    {
                                        innerText = alignChild.Attributes["name"].Value.ToString();
                                    }
                                    catch (Exception)
                                    {
                                        innerText = null;
                                    }
                                    if (innerText != null)
                                    {
                                        if (innerText.IndexOf('=') > 0)
                                        {
                                            innerText = innerText.Substring(index + 1, (innerText.Length - index) - 1);
                                        }
                                        if (innerText.Length > 0x10)
                                        {
                                            innerText = innerText.Remove(0, innerText.Length - 0x10);
                                        }
                                        innerText = innerText.Replace(" ", "_");
                                        alignChild.Attributes["name"].Value = innerText;
                                    }
                                }
                                // For every child of an alignment, a first child named ProfAlign
                                // gets its name cut to the last 16 characters with underscores. No
                                // "=" is removed here.
                                XmlNode profAlignNode = alignChild.ChildNodes.Item(0);
                                if ((profAlignNode != null) && profAlignNode.Name.Equals("ProfAlign"))
                                {
                                    string profAlignName = null;
                                    try
                                    {
                                        profAlignName = profAlignNode.Attributes["name"].Value.ToString();
                                    }
                                    catch (Exception)
                                    {
                                        profAlignName = null;
                                    }
                                    if (profAlignName != null)
                                    {
                                        if (profAlignName.Length > 0x10)
                                        {
                                            profAlignName = profAlignName.Remove(0, profAlignName.Length - 0x10);
                                        }
                                        profAlignName = profAlignName.Replace(" ", "_");
                                        profAlignNode.Attributes["name"].Value = profAlignName;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The seen-names list is cleared, so repeats are detected separately within the
            // extension element's alignments.
            list.Clear();
            List<string> usedLineNames = new List<string>();
            XmlNodeList hexAlignmentsList = this.document.SelectNodes("/LandXML/HexagonLandXML/Alignments");
            for (int m = 0; m < hexAlignmentsList.Count; m++)
            {
                XmlNode hexAlignmentsNode = hexAlignmentsList.Item(m);
                if (hexAlignmentsNode.Name.Equals("Alignments"))
                {
                    XmlNodeList hexAlignmentsChildren = hexAlignmentsNode.ChildNodes;
                    for (int n = 0; n < hexAlignmentsChildren.Count; n++)
                    {
                        if ((n % 2) == 0)
                        {
                            Application.DoEvents();
                        }
                        XmlNode hexChild = hexAlignmentsChildren.Item(n);
                        if (hexChild.Name.Equals("Alignment"))
                        {
                            string str5 = hexChild.Attributes["name"].Value.ToString();
                            int eqIndex = str5.IndexOf('=');
                            if (eqIndex > 0)
                            {
                                str5 = str5.Substring(eqIndex + 1, (str5.Length - eqIndex) - 1);
                            }
                            if (str5.Length > 0x10)
                            {
                                str5 = str5.Remove(0, str5.Length - 0x10);
                            }
                            str5 = str5.Replace(" ", "_");
                            if (list.Contains(str5))
                            {
                                item = str5;
                                if (str5.EndsWith("_1"))
                                {
                                    str5 = str5.Remove(str5.Length - 2, 2);
                                    str5 = str5 + "_2";
                                    replacementName = str5;
                                }
                            }
                            list.Add(str5);
                            hexChild.Attributes["name"].Value = str5;
                            XmlNodeList hexAlignChildren = hexChild.ChildNodes;
                            for (int childIndex = 0; childIndex < hexAlignChildren.Count; childIndex++)
                            {
                                XmlNode displayNode = hexAlignChildren.Item(childIndex);
                                // DisplayAttributes lineName values get the same "=" removal,
                                // last-16 cut and underscores as alignment names.
                                if (displayNode.Name.Equals("DisplayAttributes"))
                                {
                                    string name = displayNode.Attributes["lineName"].Value.ToString();
                                    int lineEqIndex = name.IndexOf('=');
                                    if (lineEqIndex > 0)
                                    {
                                        name = name.Substring(lineEqIndex + 1, (name.Length - lineEqIndex) - 1);
                                    }
                                    if (name.Length > 0x10)
                                    {
                                        name = name.Remove(0, name.Length - 0x10);
                                    }
                                    name = name.Replace(" ", "_");
                                    if (usedLineNames.Contains(name))
                                    {
                                        item = name;
                                        if (name.EndsWith("_1"))
                                        {
                                            name = name.Remove(name.Length - 2, 2);
                                            name = name + "_2";
                                            replacementName = name;
                                        }
                                    }
                                    usedLineNames.Add(str5);
                                    displayNode.Attributes["lineName"].Value = name;
                                }
                            }
                        }
                        else if (hexChild.Name.Equals("RRStringLineLayers"))
                        {
                            XmlNodeList layerNodes = hexChild.ChildNodes;
                            for (int layerIndex = 0; layerIndex < layerNodes.Count; layerIndex++)
                            {
                                XmlNode layerNode = layerNodes.Item(layerIndex);
                                if (layerNode.Name.Equals("RRStringLineLayer"))
                                {
                                    // For a layer name such as "AL0 P=Main", the text before the
                                    // first space ("AL0") is kept as a prefix, and the text after
                                    // "=" is "Main". The result is "AL0 Main".
                                    string layerName = layerNode.Attributes["name"].Value.ToString();
                                    string layerPrefix = "";
                                    int spaceIndex = layerName.IndexOf(' ');
                                    if (spaceIndex > 0)
                                    {
                                        layerPrefix = layerName.Substring(0, spaceIndex);
                                    }
                                    int layerEqIndex = layerName.IndexOf('=');
                                    if (layerEqIndex > 0)
                                    {
                                        layerName = layerName.Substring(layerEqIndex + 1, (layerName.Length - layerEqIndex) - 1);
                                    }
                                    // Layer names keep their first 16 characters rather than their
                                    // last. When there is no "=", that cut applies to the whole
                                    // name, prefix included, and no prefix is added back.
                                    if (layerName.Length > 0x10)
                                    {
                                        layerName = layerName.Substring(0, 0x10);
                                    }
                                    if (layerEqIndex > 0)
                                    {
                                        layerName = layerPrefix + " " + layerName;
                                    }
                                    layerNode.Attributes["name"].Value = layerName;
                                    // "AL" layers, written by the name-list overload of
                                    // AddRRStringLineLayers, hold a single alignment in
                                    // inclStringlines and centreLine, which are cleaned like
                                    // alignment names.
                                    if (layerPrefix.StartsWith("AL"))
                                    {
                                        string inclLine = layerNode.Attributes["inclStringlines"].Value.ToString();
                                        layerEqIndex = inclLine.IndexOf('=');
                                        if (layerEqIndex > 0)
                                        {
                                            inclLine = inclLine.Substring(layerEqIndex + 1, (inclLine.Length - layerEqIndex) - 1);
                                        }
                                        if (inclLine.Length > 0x10)
                                        {
                                            inclLine = inclLine.Remove(0, inclLine.Length - 0x10);
                                        }
                                        inclLine = inclLine.Replace(" ", "_");
                                        // If the referenced alignment was the last one renamed
                                        // from "_1" to "_2", the layer is pointed at the new name.
                                        if (inclLine.Equals(item))
                                        {
                                            inclLine = replacementName;
                                        }
                                        layerNode.Attributes["inclStringlines"].Value = inclLine;
                                        string centreName = layerNode.Attributes["centreLine"].Value.ToString();
                                        layerEqIndex = centreName.IndexOf('=');
                                        if (layerEqIndex > 0)
                                        {
                                            centreName = centreName.Substring(layerEqIndex + 1, (centreName.Length - layerEqIndex) - 1);
                                        }
                                        if (centreName.Length > 0x10)
                                        {
                                            centreName = centreName.Remove(0, centreName.Length - 0x10);
                                        }
                                        centreName = centreName.Replace(" ", "_");
                                        layerNode.Attributes["centreLine"].Value = centreName;
                                    }
                                    else if (layerPrefix.StartsWith("BL"))
                                    {
                                        // "BL" layers, written by the corridor overload, hold a
                                        // comma-separated list. Each entry is cut to its last 16
                                        // characters with underscores, without "=" removal, and
                                        // repeats in the list ending in "_1" become "_2".
                                        string inclLines = layerNode.Attributes["inclStringlines"].Value.ToString();
                                        string[] inclParts = inclLines.Split(new char[] { ',' });
                                        inclLines = "";
                                        List<string> usedInclNames = new List<string>();
                                        for (int lineIndex = 0; lineIndex < inclParts.Length; lineIndex++)
                                        {
                                            string inclPart = inclParts[lineIndex];
                                            if (inclPart.Length > 0x10)
                                            {
                                                inclPart = inclPart.Remove(0, inclPart.Length - 0x10);
                                            }
                                            inclPart = inclPart.Replace(" ", "_");
                                            if (usedInclNames.Contains(inclPart))
                                            {
                                                item = inclPart;
                                                if (inclPart.EndsWith("_1"))
                                                {
                                                    inclPart = inclPart.Remove(inclPart.Length - 2, 2);
                                                    inclPart = inclPart + "_2";
                                                    replacementName = inclPart;
                                                }
                                            }
                                            usedInclNames.Add(inclPart);
                                            // The entries are joined back with commas and no
                                            // trailing comma.
                                            if (lineIndex == (inclParts.Length - 1))
                                            {
                                                inclLines = inclLines + inclPart;
                                            }
                                            else
                                            {
                                                inclLines = inclLines + inclPart + ",";
                                            }
                                        }
                                        layerNode.Attributes["inclStringlines"].Value = inclLines;
                                        // The BL centre line is cut to its last 16 characters with
                                        // underscores, without "=" removal.
                                        string innerText = layerNode.Attributes["centreLine"].Value.ToString();
                                        if (innerText.Length > 0x10)
                                        {
                                            innerText = innerText.Remove(0, innerText.Length - 0x10);
                                        }
                                        innerText = innerText.Replace(" ", "_");
                                        layerNode.Attributes["centreLine"].Value = innerText;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes HeXML Alignment elements, with their DisplayAttributes, into an Alignments
        /// element and attaches it to HexaNode. Tables whose names start with "Alignment" create
        /// alignments, and those starting with "DisplayAttributes" add display data to the most
        /// recent one, so table order matters. AddNodeHeXML must run first, and dataSet, profiles
        /// and Alrinor.expHexml must be set.
        /// </summary>
        public void addAlignmentsHeXML(List<DataSet> dataSet, bool corridor, List<string> aligs, bool alig, List<string> profiles, List<string> corridorsAlig)
        {
            XmlNode documentElement = this.document.DocumentElement;
            XmlNode parentNode = null;
            bool anyAppended = false;
            bool hasAlignment = false;
            for (int i = 0; i < dataSet.Count; i++)
            {
                Alrinor.expHexml.Refresh();
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
                DataSet set = dataSet[i];
                // The Alignments element is created once and also stored in m_Alignments, so the
                // corridor overload of AddRRStringLineLayers can add its layers to it.
                if (parentNode == null)
                {
                    XmlNode node3 = this.document.CreateNode(XmlNodeType.Element, "Alignments", "");
                    XmlAttribute node = this.document.CreateAttribute("name");
                    node.Value = "";
                    node3.Attributes.Append(node);
                    parentNode = node3;
                    this.m_Alignments = parentNode;
                }
                XmlNode newChild = null;
                // newChild and prefixMatches start over for each DataSet. A DisplayAttributes
                // table that comes before any Alignment table in a DataSet would find newChild
                // null and throw.
                int prefixMatches = 0;
                foreach (DataTable table in set.Tables)
                {
                    bool flag5 = true;
                    bool flag6 = false;
                    Application.DoEvents();
                    Cursor.Current = Cursors.WaitCursor;
                    if (table.Rows.Count > 0)
                    {
                        string s = "";
                        bool hasLength = true;
                        try
                        {
                            s = table.Rows[0]["Length"].ToString();
                        }
                        catch (Exception)
                        {
                            hasLength = false;
                        }
                        if (hasLength && s != "")
                        {
                            Convert.ToDouble(s);
                        }
                    }
                    if (table.TableName.StartsWith("Alignment"))
                    {
                        // In corridor mode, string-line tables become alignments named from their
                        // first row, added only when their Length is above zero. They set
                        // hasAlignment but not anyAppended.
                        if (corridor && table.TableName.Contains("StringLine"))
                        {
                            hasAlignment = true;
                            newChild = this.document.CreateNode(XmlNodeType.Element, "Alignment", "");
                            XmlAttribute attribute = this.document.CreateAttribute("name");
                            attribute.Value = table.Rows[0]["name"].ToString();
                            newChild.Attributes.Append(attribute);
                            // Length is parsed with the current culture, so a missing or
                            // non-numeric value throws out of the method.
                            if (Convert.ToDouble(table.Rows[0]["Length"].ToString()) > 0.0)
                            {
                                parentNode.AppendChild(newChild);
                            }
                        }
                        else if (!table.TableName.Contains("StringLine"))
                        {
                            hasAlignment = true;
                            newChild = this.document.CreateNode(XmlNodeType.Element, "Alignment", "");
                            XmlAttribute node3 = this.document.CreateAttribute("name");
                            node3.Value = table.Rows[0]["name"].ToString();
                            string baseName = node3.Value;
                            int index = -1;
                            // Strips a single "_" plus digit suffix, trying 0 to 9; "Axis_2" gives
                            // "Axis". The result is used for the profile and main-line checks.
                            for (int digit = 0; digit <= 9; digit++)
                            {
                                if (baseName.EndsWith("_" + digit))
                                {
                                    index = baseName.LastIndexOf("_" + digit);
                                }
                                if (index != -1)
                                {
                                    break;
                                }
                            }
                            if (index > 0)
                            {
                                baseName = baseName.Remove(index, baseName.Length - index);
                            }
                            // This mirrors addAlignmentsLandXML's selection. flag5 means written
                            // by default, flag6 means selected by a match, and flag8 marks a
                            // matching name to skip. With aligs null, every non-string-line
                            // alignment is written, and no length check is made.
                            if (aligs != null)
                            {
                                if (aligs.Count > 0)
                                {
                                    for (int j = 0; j < aligs.Count; j++)
                                    {
                                        string a = aligs[j];
                                        if ((node3.Value.StartsWith(a) && profiles.Contains(baseName)) || node3.Value.Equals(a))
                                        {
                                            bool flag8 = false;
                                            for (int k = 0; k < Alrinor.expHexml.main_line.Count; k++)
                                            {
                                                string mainLineName = Alrinor.expHexml.main_line[k];
                                                if (mainLineName.Equals(a) && (corridorsAlig.Contains(mainLineName) && node3.Value.Equals(a)))
                                                {
                                                    prefixMatches = 0;
                                                    if (corridor)
                                                    {
                                                        flag8 = false;
                                                        flag5 = false;
                                                        break;
                                                    }
                                                    flag8 = true;
                                                    flag5 = false;
                                                    break;
                                                }
                                                if (mainLineName.Equals(a) && (corridorsAlig.Contains(mainLineName) && node3.Value.StartsWith(a)))
                                                {
                                                    prefixMatches++;
                                                    if (alig)
                                                    {
                                                        flag8 = false;
                                                    }
                                                    else
                                                    {
                                                        flag8 = true;
                                                        flag5 = false;
                                                    }
                                                    break;
                                                }
                                                if ((!corridor && profiles.Contains(baseName)) || (alig && profiles.Contains(baseName)))
                                                {
                                                    flag8 = false;
                                                    flag5 = false;
                                                }
                                                else if ((alig && node3.Value.Equals(a)) && !Alrinor.expHexml.main_line.Contains(a))
                                                {
                                                    flag8 = false;
                                                    flag5 = false;
                                                }
                                                else
                                                {
                                                    flag8 = true;
                                                    flag5 = false;
                                                }
                                            }
                                            if (!flag8)
                                            {
                                                flag5 = false;
                                                flag6 = true;
                                                break;
                                            }
                                        }
                                        else if (corridor)
                                        {
                                            for (int m = 0; m < Alrinor.expHexml.main_line.Count; m++)
                                            {
                                                string mainAlig = Alrinor.expHexml.main_line[m];
                                                if (mainAlig.Equals(baseName) && corridorsAlig.Contains(mainAlig))
                                                {
                                                    flag5 = false;
                                                    flag6 = true;
                                                    break;
                                                }
                                            }
                                            flag5 = false;
                                        }
                                        else
                                        {
                                            flag5 = false;
                                        }
                                    }
                                }
                                else
                                {
                                    // With aligs empty, exact corridor main lines are selected in
                                    // corridor mode. Prefix matches are selected from the second
                                    // one in the DataSet on.
                                    for (int n = 0; n < Alrinor.expHexml.main_line.Count; n++)
                                    {
                                        string mainName = Alrinor.expHexml.main_line[n];
                                        if (mainName.Equals(node3.Value) && corridorsAlig.Contains(mainName))
                                        {
                                            prefixMatches = 0;
                                            if (corridor)
                                            {
                                                flag5 = false;
                                                flag6 = true;
                                                break;
                                            }
                                            flag5 = false;
                                            flag6 = false;
                                            break;
                                        }
                                        if (node3.Value.StartsWith(mainName) && corridorsAlig.Contains(mainName))
                                        {
                                            prefixMatches++;
                                            if (corridor)
                                            {
                                                if (prefixMatches >= 2)
                                                {
                                                    flag5 = false;
                                                    flag6 = true;
                                                    break;
                                                }
                                                flag5 = false;
                                                flag6 = false;
                                                break;
                                            }
                                            flag5 = false;
                                            break;
                                        }
                                        flag5 = false;
                                    }
                                }
                            }
                            newChild.Attributes.Append(node3);
                            // Only these appends set anyAppended, which decides whether the
                            // Alignments element reaches HexaNode.
                            if (!flag5 && flag6)
                            {
                                parentNode.AppendChild(newChild);
                                anyAppended = true;
                            }
                            else if (flag5)
                            {
                                parentNode.AppendChild(newChild);
                                anyAppended = true;
                            }
                        }
                    }
                    else if (table.TableName.StartsWith("DisplayAttributes"))
                    {
                        // The same four display columns are read from the first row in both
                        // branches, and the DisplayAttributes element is added to the alignment
                        // most recently created, whether or not that alignment was attached.
                        if (corridor && table.TableName.Contains("StringLine"))
                        {
                            XmlNode lineDisplay = this.document.CreateNode(XmlNodeType.Element, "DisplayAttributes", "");
                            XmlAttribute attribute2 = this.document.CreateAttribute("lineStyle");
                            // The first row must have the columns LineSty, LineW, LineColor and
                            // LineName. LineName is later cleaned by
                            // substringAlignments16CharMaxNoBlank.
                            attribute2.Value = table.Rows[0]["LineSty"].ToString();
                            lineDisplay.Attributes.Append(attribute2);
                            attribute2 = this.document.CreateAttribute("lineWidth");
                            attribute2.Value = table.Rows[0]["LineW"].ToString();
                            lineDisplay.Attributes.Append(attribute2);
                            attribute2 = this.document.CreateAttribute("lineColor");
                            attribute2.Value = table.Rows[0]["LineColor"].ToString();
                            lineDisplay.Attributes.Append(attribute2);
                            attribute2 = this.document.CreateAttribute("lineName");
                            attribute2.Value = table.Rows[0]["LineName"].ToString();
                            lineDisplay.Attributes.Append(attribute2);
                            newChild.AppendChild(lineDisplay);
                        }
                        else if (!table.TableName.Contains("StringLine"))
                        {
                            XmlNode displayNode = this.document.CreateNode(XmlNodeType.Element, "DisplayAttributes", "");
                            XmlAttribute attribute3 = this.document.CreateAttribute("lineStyle");
                            attribute3.Value = table.Rows[0]["LineSty"].ToString();
                            displayNode.Attributes.Append(attribute3);
                            attribute3 = this.document.CreateAttribute("lineWidth");
                            attribute3.Value = table.Rows[0]["LineW"].ToString();
                            displayNode.Attributes.Append(attribute3);
                            attribute3 = this.document.CreateAttribute("lineColor");
                            attribute3.Value = table.Rows[0]["LineColor"].ToString();
                            displayNode.Attributes.Append(attribute3);
                            attribute3 = this.document.CreateAttribute("lineName");
                            attribute3.Value = table.Rows[0]["LineName"].ToString();
                            displayNode.Attributes.Append(attribute3);
                            newChild.AppendChild(displayNode);
                        }
                    }
                }
                // The Alignments element reaches HexaNode only once a plain alignment has been
                // appended; string-line alignments alone leave it unattached.
                if ((set.Tables.Count > 0) && hasAlignment)
                {
                    if (anyAppended)
                    {
                        this.HexaNode.AppendChild(parentNode);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the first Alignment whose name equals achsname from each root-level Alignments
        /// element. Alignments under the extension element are not touched.
        /// </summary>
        public void removeAlignment(string achsname)
        {
            foreach (XmlNode node in this.document.DocumentElement.ChildNodes)
            {
                if (node.Name.Equals("Alignments"))
                {
                    foreach (XmlNode alignmentNode in node.ChildNodes)
                    {
                        if (alignmentNode.Name.Equals("Alignment") && alignmentNode.Attributes["name"].Value.ToString().Equals(achsname))
                        {
                            node.RemoveChild(alignmentNode);
                            // The break stops the enumeration right after RemoveChild, so the
                            // child list is not walked again after it has changed.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a Profile to the root-level alignment whose name is built from a fixed prefix,
        /// achsNummer with one fixed substring removed, " - " and achsname. Each table becomes a
        /// ProfAlign named after it, holding PVI and ParaCurve elements. dataSet and achsNummer
        /// must be non-null.
        /// </summary>
        public void AddProfile(DataSet dataSet, string achsNummer, string achsname)
        {
            string strB = "VESTRA -" + achsNummer.Replace("Vestra", "") + " - " + achsname;
            foreach (XmlNode node in this.document.DocumentElement.ChildNodes)
            {
                if (node.Name.Equals("Alignments"))
                {
                    foreach (XmlNode alignmentNode in node.ChildNodes)
                    {
                        if (alignmentNode.Name.Equals("Alignment"))
                        {
                            string strA = alignmentNode.Attributes["name"].Value.ToString();
                            if (strA.Equals(strB))
                            {
                                // An empty DataSet ends the whole method once the alignment is
                                // found, so no empty Profile is added.
                                if (dataSet.Tables.Count == 0)
                                {
                                    return;
                                }
                                XmlNode parentNode = this.document.CreateNode(XmlNodeType.Element, "Profile", "");
                                XmlAttribute newAttribute = this.document.CreateAttribute("name");
                                newAttribute.Value = strA;
                                parentNode.Attributes.Append(newAttribute);
                                alignmentNode.AppendChild(parentNode);
                                foreach (DataTable table in dataSet.Tables)
                                {
                                    XmlNode paraCurveNode;
                                    string tableName = table.TableName;
                                    XmlNode newChild = this.document.CreateNode(XmlNodeType.Element, "ProfAlign", "");
                                    newAttribute = this.document.CreateAttribute("name");
                                    newAttribute.Value = tableName;
                                    newChild.Attributes.Append(newAttribute);
                                    foreach (DataRow row in table.Rows)
                                    {
                                        XmlNode pviNode = this.document.CreateNode(XmlNodeType.Element, "PVI", "");
                                        paraCurveNode = this.document.CreateNode(XmlNodeType.Element, "ParaCurve", "");
                                        // "Line" rows become PVI points, and "SymParabolic" rows
                                        // become ParaCurve elements with a length. This is a
                                        // different type vocabulary from addProfsLandXML, and
                                        // other types are skipped.
                                        if (row["Typ"].Equals("Line"))
                                        {
                                            string innerText = string.Format("{0} {1}", row["station"], row["height"]).Replace(",", ".");
                                            pviNode.InnerText = innerText;
                                            newChild.AppendChild(pviNode);
                                        }
                                        else if (row["Typ"].Equals("SymParabolic"))
                                        {
                                            newAttribute = this.document.CreateAttribute("length");
                                            newAttribute.Value = row["length"].ToString().Replace(",", ".");
                                            paraCurveNode.Attributes.Append(newAttribute);
                                            string curveText = string.Format("{0} {1}", row["station"], row["height"]).Replace(",", ".");
                                            paraCurveNode.InnerText = curveText;
                                            newChild.AppendChild(paraCurveNode);
                                        }
                                    }
                                    parentNode.AppendChild(newChild);
                                }
                                // Only the first matching alignment in each Alignments element
                                // gets the profile.
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a CrossSects element to the root-level alignment found by the same built name as
        /// AddProfile. Each table becomes a CrossSect whose station is the table name, with one
        /// CrossSectSurf per row holding a point list and, optionally, a vertex-name feature.
        /// </summary>
        public void AddCrossSection(DataSet dataSet, string achsNummer, string achsname)
        {
            string strB = "VESTRA -" + achsNummer.Replace("Vestra", "") + " - " + achsname;
            foreach (XmlNode node in this.document.DocumentElement.ChildNodes)
            {
                if (node.Name.Equals("Alignments"))
                {
                    foreach (XmlNode alignmentNode in node.ChildNodes)
                    {
                        if (alignmentNode.Name.Equals("Alignment"))
                        {
                            string strA = alignmentNode.Attributes["name"].Value.ToString();
                            if (strA.Equals(strB))
                            {
                                if (dataSet.Tables.Count == 0)
                                {
                                    return;
                                }
                                XmlNode parentNode = this.document.CreateNode(XmlNodeType.Element, "CrossSects", "");
                                XmlAttribute newAttribute = this.document.CreateAttribute("name");
                                newAttribute.Value = strA;
                                parentNode.Attributes.Append(newAttribute);
                                foreach (DataTable table in dataSet.Tables)
                                {
                                    XmlNode pointListNode;
                                    XmlNode surfNode;
                                    string tableName = table.TableName;
                                    XmlNode newChild = this.document.CreateNode(XmlNodeType.Element, "CrossSect", "");
                                    newAttribute = this.document.CreateAttribute("sta");
                                    // The table name is the station, with commas turned into dots;
                                    // for example, "12,5" becomes sta "12.5".
                                    newAttribute.Value = tableName.Replace(",", ".");
                                    newChild.Attributes.Append(newAttribute);
                                    foreach (DataRow row in table.Rows)
                                    {
                                        surfNode = this.document.CreateNode(XmlNodeType.Element, "CrossSectSurf", "");
                                        newAttribute = this.document.CreateAttribute("name");
                                        newAttribute.Value = row["name"].ToString();
                                        surfNode.Attributes.Append(newAttribute);
                                        pointListNode = this.document.CreateNode(XmlNodeType.Element, "PntList2D", "");
                                        object[] itemArray = row.ItemArray;
                                        string pointText = "";
                                        // The row is read as a name followed by repeating triples
                                        // of two coordinates and a vertex name. Positions 1, 2, 4,
                                        // 5 and so on go into PntList2D, and every third position
                                        // is skipped. The list stops at the first empty value.
                                        for (int i = 1; i < itemArray.Length; i++)
                                        {
                                            if ((i % 3) != 0)
                                            {
                                                if (itemArray[i].ToString().Equals(""))
                                                {
                                                    break;
                                                }
                                                if (i > 1)
                                                {
                                                    pointText = pointText + " ";
                                                }
                                                pointText = pointText + itemArray[i].ToString().Replace(",", ".");
                                            }
                                        }
                                        pointListNode.InnerText = pointText;
                                        surfNode.AppendChild(pointListNode);
                                        // A Feature with the vertex names is added when position 3
                                        // holds text. For example, a row [S, 0, 1,5, P1, 2, 1,4,
                                        // P2] gives PntList2D "0 1.5 2 1.4" and Feature "P1,P2".
                                        if ((itemArray.Length > 3) && (itemArray[3].ToString() != ""))
                                        {
                                            List<string> list = new List<string>();
                                            XmlNode featureNode = this.document.CreateNode(XmlNodeType.Element, "Feature", "");
                                            XmlAttribute attribute = this.document.CreateAttribute("code");
                                            attribute.Value = "RR Vertex Name";
                                            featureNode.Attributes.Append(attribute);
                                            string vertexText = "";
                                            for (int j = 3; j < itemArray.Length; j += 3)
                                            {
                                                if (itemArray[j].ToString().Equals(""))
                                                {
                                                    break;
                                                }
                                                if (j == 3)
                                                {
                                                    vertexText = itemArray[j].ToString();
                                                }
                                                else
                                                {
                                                    vertexText = vertexText + "," + itemArray[j].ToString();
                                                }
                                                list.Add(itemArray[j].ToString());
                                            }
                                            featureNode.InnerText = vertexText;
                                            surfNode.AppendChild(featureNode);
                                        }
                                        newChild.AppendChild(surfNode);
                                    }
                                    parentNode.AppendChild(newChild);
                                }
                                // The CrossSects element is attached only after all its sections
                                // are built, and only the first matching alignment in each
                                // Alignments element receives it.
                                alignmentNode.AppendChild(parentNode);
                                break;
                            }
                        }
                    }
                }
            }
        }
    }
}
