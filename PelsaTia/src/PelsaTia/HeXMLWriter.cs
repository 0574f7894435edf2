namespace PelsaTia
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Xml;

    public class HeXMLWriter
    {
        public string fileName;
        public XmlDocument document;
        private XmlNode HexaNode;
        public string projectName;
        public string appName;
        private XmlNode m_Alignments;

        public string AppName
        {
            get
            {
                return this.appName;
            }
            set
            {
                this.appName = value;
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
                node.Value = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                newChild.Attributes.Append(node);
                XmlNode node2 = this.document.CreateNode(XmlNodeType.Element, "Author", "");
                node = this.document.CreateAttribute("company");
                node.Value = "Example Instruments Ltd";
                node2.Attributes.Append(node);
                node = this.document.CreateAttribute("companyURL");
                node.Value = "www.vendor.example";
                node2.Attributes.Append(node);
                node = this.document.CreateAttribute("timeStamp");
                string str = string.Format(DateTime.Now.Year.ToString("D2"), new object[0]) + "-" + string.Format(DateTime.Now.Month.ToString("D2"), new object[0]) + "-" + string.Format(DateTime.Now.Day.ToString("D2"), new object[0]);
                string str2 = string.Format(DateTime.Now.Hour.ToString("D2"), new object[0]) + ":" + string.Format(DateTime.Now.Minute.ToString("D2"), new object[0]) + ":" + string.Format(DateTime.Now.Second.ToString("D2"), new object[0]);
                node.Value = str + "T" + str2;
                node2.Attributes.Append(node);
                newChild.AppendChild(node2);
                this.document["LandXML"].AppendChild(newChild);
            }
        }

        public void AddNodeHeXML()
        {
            this.HexaNode = this.document.CreateNode(XmlNodeType.Element, "HexagonLandXML", "");
            XmlAttribute node = this.document.CreateAttribute("xmlns");
            node.Value = "http://xml.hexagon.com/schema/HeXML-1.3";
            this.HexaNode.Attributes.Append(node);
            node = this.document.CreateAttribute("xsi", "schemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
            node.Value = "http://xml.hexagon.com/schema/HeXML-1.3 http://xml.hexagon.com/schema/HeXML-1.3.xsd";
            this.HexaNode.Attributes.Append(node);
            node = this.document.CreateAttribute("xmlns:landxml");
            node.Value = "http://www.landxml.org/schema/LandXML-1.2";
            this.HexaNode.Attributes.Append(node);
            XmlNode newChild = this.document.CreateNode(XmlNodeType.Element, "CoordinateSystem", "");
            node = this.document.CreateAttribute("name");
            node.Value = "None";
            newChild.Attributes.Append(node);
            XmlNode node3 = this.document.CreateNode(XmlNodeType.Element, "Ellipsoid", "");
            node = this.document.CreateAttribute("name");
            node.Value = "None";
            node3.Attributes.Append(node);
            node = this.document.CreateAttribute("SemiMajorAxis");
            node.Value = "0.000000";
            node3.Attributes.Append(node);
            node = this.document.CreateAttribute("ReciprocFlattening");
            node.Value = "270.000000";
            node3.Attributes.Append(node);
            newChild.AppendChild(node3);
            this.HexaNode.AppendChild(newChild);
            this.document["LandXML"].AppendChild(this.HexaNode);
        }

        public HeXMLWriter(string fileName)
        {
            this.fileName = fileName;
            this.document = new XmlDocument();
            XmlElement documentElement = this.document.DocumentElement;
            XmlDeclaration newChild = this.document.CreateXmlDeclaration("1.0", null, null);
            this.document.InsertBefore(newChild, documentElement);
            XmlNode node = this.document.CreateNode(XmlNodeType.Element, "LandXML", "");
            string str = string.Format(DateTime.Now.Year.ToString("D2"), new object[0]) + "-" + string.Format(DateTime.Now.Month.ToString("D2"), new object[0]) + "-" + string.Format(DateTime.Now.Day.ToString("D2"), new object[0]);
            string str2 = string.Format(DateTime.Now.Hour.ToString("D2"), new object[0]) + ":" + string.Format(DateTime.Now.Minute.ToString("D2"), new object[0]) + ":" + string.Format(DateTime.Now.Second.ToString("D2"), new object[0]);
            XmlAttribute attribute = this.document.CreateAttribute("xmlns");
            attribute.Value = "http://www.landxml.org/schema/LandXML-1.2";
            node.Attributes.Append(attribute);
            attribute = this.document.CreateAttribute("xmlns:xsi");
            attribute.Value = "http://www.w3.org/2001/XMLSchema-instance";
            node.Attributes.Append(attribute);
            attribute = this.document.CreateAttribute("xsi", "schemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
            attribute.Value = "http://www.landxml.org/schema/LandXML-1.2 http://www.landxml.org/schema/LandXML-1.2/LandXML-1.2.xsd";
            node.Attributes.Append(attribute);
            attribute = this.document.CreateAttribute("date");
            attribute.Value = str;
            node.Attributes.Append(attribute);
            attribute = this.document.CreateAttribute("time");
            attribute.Value = str2;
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
            this.document.AppendChild(node);
        }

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
            this.document["LandXML"].AppendChild(newChild);
        }

        public HeXMLWriter(string fileName, XmlDocument document)
        {
            this.fileName = fileName;
            this.document = document;
        }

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
                    if (tableName != "Other points")
                    {
                        node.Value = tableName;
                        newChild.Attributes.Append(node);
                    }
                    if (table.Rows.Count > 0)
                    {
                        this.document["LandXML"].AppendChild(newChild);
                    }
                    foreach (DataRow row in table.Rows)
                    {
                        Application.DoEvents();
                        Cursor.Current = Cursors.WaitCursor;
                        XmlNode node3 = this.document.CreateNode(XmlNodeType.Element, "CgPoint", "");
                        node = this.document.CreateAttribute("name");
                        node.Value = row["Name"].ToString();
                        if (node.Value != "")
                        {
                            node3.Attributes.Append(node);
                        }
                        node = this.document.CreateAttribute("desc");
                        node.Value = row["codeDesc"].ToString();
                        if (node.Value != "")
                        {
                            node3.Attributes.Append(node);
                        }
                        node = this.document.CreateAttribute("code");
                        node.Value = row["code"].ToString();
                        if (node.Value != "")
                        {
                            node3.Attributes.Append(node);
                        }
                        node = this.document.CreateAttribute("oID");
                        string str2 = row["Name"].ToString() + row["Nummer"].ToString();
                        node.Value = str2;
                        if (node.Value != "")
                        {
                            node3.Attributes.Append(node);
                        }
                        string str3 = string.Format("{0} {1} {2}", row["n"].ToString(), row["e"].ToString(), row["z"].ToString());
                        node3.InnerText = str3;
                        newChild.AppendChild(node3);
                    }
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

        public void AddPointsLandXML(List<PelsaTiaLinkNet.Objects.HeXML_Point> points)
        {
            if (points != null)
            {
                XmlNode newChild = null;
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
                    XmlNode node3 = this.document.CreateNode(XmlNodeType.Element, "CgPoint", "");
                    XmlAttribute node = this.document.CreateAttribute("name");
                    node.Value = point.Description_Name;
                    node3.Attributes.Append(node);
                    node = this.document.CreateAttribute("desc");
                    node.Value = "";
                    node3.Attributes.Append(node);
                    node = this.document.CreateAttribute("code");
                    node.Value = "";
                    node3.Attributes.Append(node);
                    node = this.document.CreateAttribute("oID");
                    node.Value = point.UniqueID;
                    node3.Attributes.Append(node);
                    string str = string.Format("{0} {1} {2}", point.Coordinate_Local_Grid.n, point.Coordinate_Local_Grid.e, point.Coordinate_Local_Grid.hghthO);
                    node3.InnerText = str;
                    newChild.AppendChild(node3);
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

        public void AddPointGroupsLandXML(DataSet dataSet, List<string> pointGrps)
        {
            if (dataSet != null)
            {
                foreach (DataTable table in dataSet.Tables)
                {
                    Application.DoEvents();
                    Cursor.Current = Cursors.WaitCursor;
                    XmlNode newChild = this.document.CreateNode(XmlNodeType.Element, "CgPoints", "");
                    if (pointGrps.Contains(table.TableName))
                    {
                        XmlAttribute node = this.document.CreateAttribute("name");
                        node.Value = table.TableName;
                        newChild.Attributes.Append(node);
                    }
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
                            XmlNode node4 = this.document.CreateNode(XmlNodeType.Element, "CgPoint", "");
                            XmlAttribute node = this.document.CreateAttribute("name");
                            node.Value = row["Name"].ToString();
                            node4.Attributes.Append(node);
                            node = this.document.CreateAttribute("desc");
                            node.Value = "";
                            node4.Attributes.Append(node);
                            node = this.document.CreateAttribute("code");
                            node.Value = "";
                            node4.Attributes.Append(node);
                            node = this.document.CreateAttribute("oID");
                            node.Value = row["Name"].ToString() + row["Nummer"].ToString();
                            node4.Attributes.Append(node);
                            newChild.AppendChild(node4);
                            string str = string.Format("{0} {1} {2}", row["y"], row["x"], row["z"]);
                            node4.InnerText = str;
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
                        XmlNode node3 = this.document.CreateNode(XmlNodeType.Element, "Coordinates", "");
                        XmlAttribute attribute2 = this.document.CreateAttribute("originalCoordSysKind");
                        attribute2.Value = "Grid";
                        node3.Attributes.Append(attribute2);
                        attribute2 = this.document.CreateAttribute("originalGeodeticDatumKind");
                        attribute2.Value = "Local";
                        node3.Attributes.Append(attribute2);
                        attribute2 = this.document.CreateAttribute("originalHeightKind");
                        attribute2.Value = "orthometric";
                        node3.Attributes.Append(attribute2);
                        XmlNode node4 = this.document.CreateNode(XmlNodeType.Element, "Local", "");
                        XmlNode node5 = this.document.CreateNode(XmlNodeType.Element, "Grid", "");
                        attribute2 = this.document.CreateAttribute("e");
                        attribute2.Value = row["e"].ToString();
                        node5.Attributes.Append(attribute2);
                        attribute2 = this.document.CreateAttribute("n");
                        attribute2.Value = row["n"].ToString();
                        node5.Attributes.Append(attribute2);
                        attribute2 = this.document.CreateAttribute("hghthO");
                        attribute2.Value = row["z"].ToString();
                        node5.Attributes.Append(attribute2);
                        node4.AppendChild(node5);
                        node3.AppendChild(node4);
                        newChild.AppendChild(node3);
                        XmlNode node6 = this.document.CreateNode(XmlNodeType.Element, "PointCode", "");
                        attribute2 = this.document.CreateAttribute("code");
                        string str = row["code"].ToString();
                        attribute2.Value = str;
                        if (str != "")
                        {
                            node6.Attributes.Append(attribute2);
                        }
                        attribute2 = this.document.CreateAttribute("codeDesc");
                        string str2 = row["codeDesc"].ToString();
                        attribute2.Value = str2;
                        if (str2 != "")
                        {
                            node6.Attributes.Append(attribute2);
                        }
                        attribute2 = this.document.CreateAttribute("codeGroup");
                        attribute2.Value = row["codeGroup"].ToString();
                        if (attribute2.Value.Equals(""))
                        {
                            attribute2.Value = "Default";
                        }
                        node6.Attributes.Append(attribute2);
                        if (((str != "") || (str2 != "")) || (attribute2.Value != ""))
                        {
                            newChild.AppendChild(node6);
                        }
                        XmlNode node7 = this.document.CreateNode(XmlNodeType.Element, "OnboardImages", "");
                        XmlNode node8 = this.document.CreateNode(XmlNodeType.Element, "DocFileRef", "");
                        attribute2 = this.document.CreateAttribute("name");
                        string str3 = row["OnBoardName"].ToString();
                        attribute2.Value = str3;
                        node8.Attributes.Append(attribute2);
                        attribute2 = this.document.CreateAttribute("location");
                        attribute2.Value = row["OnBoardLocation"].ToString();
                        node8.Attributes.Append(attribute2);
                        if (str3 != "")
                        {
                            node7.AppendChild(node8);
                            newChild.AppendChild(node7);
                        }
                        this.HexaNode.AppendChild(newChild);
                    }
                }
            }
        }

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
                    node = this.document.CreateAttribute("lineworkFlag");
                    node.Value = "";
                    newChild.Attributes.Append(node);
                    XmlNode node3 = this.document.CreateNode(XmlNodeType.Element, "Coordinates", "");
                    XmlAttribute attribute2 = this.document.CreateAttribute("originalCoordSysKind");
                    attribute2.Value = "Grid";
                    node3.Attributes.Append(attribute2);
                    attribute2 = this.document.CreateAttribute("originalGeodeticDatumKind");
                    attribute2.Value = "Local";
                    node3.Attributes.Append(attribute2);
                    attribute2 = this.document.CreateAttribute("originalHeightKind");
                    attribute2.Value = "orthometric";
                    node3.Attributes.Append(attribute2);
                    XmlNode node4 = this.document.CreateNode(XmlNodeType.Element, "Local", "");
                    XmlNode node5 = this.document.CreateNode(XmlNodeType.Element, "Grid", "");
                    attribute2 = this.document.CreateAttribute("e");
                    attribute2.Value = point.Coordinate_Local_Grid.e.ToString();
                    node5.Attributes.Append(attribute2);
                    attribute2 = this.document.CreateAttribute("n");
                    attribute2.Value = point.Coordinate_Local_Grid.n.ToString();
                    node5.Attributes.Append(attribute2);
                    attribute2 = this.document.CreateAttribute("hghthO");
                    attribute2.Value = point.Coordinate_Local_Grid.hghthO.ToString();
                    node5.Attributes.Append(attribute2);
                    node4.AppendChild(node5);
                    node3.AppendChild(node4);
                    newChild.AppendChild(node3);
                    XmlNode node6 = this.document.CreateNode(XmlNodeType.Element, "PointCode", "");
                    attribute2 = this.document.CreateAttribute("code");
                    attribute2.Value = point.PointCode;
                    node6.Attributes.Append(attribute2);
                    attribute2 = this.document.CreateAttribute("codeDesc");
                    attribute2.Value = point.PointCodeDesc;
                    node6.Attributes.Append(attribute2);
                    attribute2 = this.document.CreateAttribute("codeGroup");
                    attribute2.Value = point.PointCodeGroup;
                    if (attribute2.Value.Equals(""))
                    {
                        attribute2.Value = "Default";
                    }
                    node6.Attributes.Append(attribute2);
                    newChild.AppendChild(node6);
                    this.HexaNode.AppendChild(newChild);
                }
            }
        }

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
                                XmlNode node3 = this.document.CreateNode(XmlNodeType.Element, "Coordinates", "");
                                XmlAttribute attribute2 = this.document.CreateAttribute("originalCoordSysKind");
                                attribute2.Value = "Grid";
                                node3.Attributes.Append(attribute2);
                                attribute2 = this.document.CreateAttribute("originalGeodeticDatumKind");
                                attribute2.Value = "Local";
                                node3.Attributes.Append(attribute2);
                                attribute2 = this.document.CreateAttribute("originalHeightKind");
                                attribute2.Value = "orthometric";
                                node3.Attributes.Append(attribute2);
                                XmlNode node4 = this.document.CreateNode(XmlNodeType.Element, "Local", "");
                                XmlNode node5 = this.document.CreateNode(XmlNodeType.Element, "Grid", "");
                                attribute2 = this.document.CreateAttribute("e");
                                attribute2.Value = row["x"].ToString();
                                node5.Attributes.Append(attribute2);
                                attribute2 = this.document.CreateAttribute("n");
                                attribute2.Value = row["y"].ToString();
                                node5.Attributes.Append(attribute2);
                                attribute2 = this.document.CreateAttribute("hghthO");
                                attribute2.Value = row["Z"].ToString();
                                node5.Attributes.Append(attribute2);
                                node4.AppendChild(node5);
                                node3.AppendChild(node4);
                                newChild.AppendChild(node3);
                                XmlNode node6 = this.document.CreateNode(XmlNodeType.Element, "PointCode", "");
                                attribute2 = this.document.CreateAttribute("code");
                                attribute2.Value = row["code"].ToString();
                                node6.Attributes.Append(attribute2);
                                attribute2 = this.document.CreateAttribute("codeDesc");
                                attribute2.Value = row["codeDesc"].ToString();
                                node6.Attributes.Append(attribute2);
                                attribute2 = this.document.CreateAttribute("codeGroup");
                                attribute2.Value = row["codeGroup"].ToString();
                                if (attribute2.Value.Equals(""))
                                {
                                    attribute2.Value = "Default";
                                }
                                node6.Attributes.Append(attribute2);
                                newChild.AppendChild(node6);
                                this.HexaNode.AppendChild(newChild);
                            }
                        }
                    }
                }
            }
        }

        public XmlNode AddFeaturesLinesLandXML(List<DataSet> dataSet)
        {
            XmlNode newChild = null;
            if (dataSet != null)
            {
                XmlNode node2 = this.document.CreateNode(XmlNodeType.Element, "PlanFeatures", "");
                for (int i = 0; i < dataSet.Count; i++)
                {
                    XmlAttribute node;
                    Application.DoEvents();
                    Cursor.Current = Cursors.WaitCursor;
                    XmlNode node6 = null;
                    foreach (DataTable table in dataSet[i].Tables)
                    {
                        Alrinor.expHexml.Refresh();
                        Application.DoEvents();
                        Cursor.Current = Cursors.WaitCursor;
                        node6 = this.document.CreateNode(XmlNodeType.Element, "PlanFeature", "");
                        node = this.document.CreateAttribute("name");
                        node.Value = table.TableName;
                        node6.Attributes.Append(node);
                        XmlNode node7 = this.document.CreateNode(XmlNodeType.Element, "CoordGeom", "");
                        node6.AppendChild(node7);
                        node2.AppendChild(node6);
                        foreach (DataRow row in table.Rows)
                        {
                            Alrinor.expHexml.Refresh();
                            Application.DoEvents();
                            Cursor.Current = Cursors.WaitCursor;
                            if (row["typ"].Equals("Line"))
                            {
                                XmlNode node8 = this.document.CreateNode(XmlNodeType.Element, "Line", "");
                                XmlNode node9 = this.document.CreateNode(XmlNodeType.Element, "Start", "");
                                XmlNode node10 = this.document.CreateNode(XmlNodeType.Element, "End", "");
                                node9.InnerText = string.Format("{0} {1} {2}", row["start y"], row["start x"], row["start z"]);
                                node10.InnerText = string.Format("{0} {1} {2}", row["end y"], row["end x"], row["end z"]);
                                node8.AppendChild(node9);
                                node8.AppendChild(node10);
                                node7.AppendChild(node8);
                            }
                            else if (row["typ"].Equals("Curve"))
                            {
                                XmlNode node13 = this.document.CreateNode(XmlNodeType.Element, "Curve", "");
                                XmlNode node14 = this.document.CreateNode(XmlNodeType.Element, "Start", "");
                                XmlNode node15 = this.document.CreateNode(XmlNodeType.Element, "End", "");
                                XmlNode node16 = this.document.CreateNode(XmlNodeType.Element, "Center", "");
                                node14.InnerText = string.Format("{0} {1} {2}", row["start y"], row["start x"], row["start z"]);
                                node15.InnerText = string.Format("{0} {1} {2}", row["end y"], row["end x"], row["end z"]);
                                node16.InnerText = string.Format("{0} {1}", row["center y"], row["center x"]);
                                node13.AppendChild(node14);
                                node13.AppendChild(node16);
                                node13.AppendChild(node15);
                                node = this.document.CreateAttribute("rot");
                                node.Value = row["rot"].ToString();
                                node13.Attributes.Append(node);
                                node = this.document.CreateAttribute("radius");
                                node.Value = row["radius"].ToString();
                                node13.Attributes.Append(node);
                                node7.AppendChild(node13);
                            }
                        }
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
                    if (node6 != null)
                    {
                        node2.AppendChild(node6);
                    }
                }
                if (dataSet.Count > 0)
                {
                    this.document["LandXML"].AppendChild(node2);
                }
            }
            return newChild;
        }

        public void AddRRStringLineLayers(List<string> mainLine, List<string> stringLines, bool corridor, bool alig)
        {
            XmlNodeList childNodes = this.document.DocumentElement.ChildNodes;
            List<string> list = new List<string>();
            bool flag = false;
            XmlNode parentNode = null;
            foreach (XmlNode node2 in childNodes)
            {
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
                if (node2.Name.Equals("HexagonLandXML"))
                {
                    XmlNodeList list2 = node2.ChildNodes;
                    for (int j = 0; j < list2.Count; j++)
                    {
                        XmlNodeList list3 = node2.ChildNodes;
                        for (int k = 0; k < list3.Count; k++)
                        {
                            XmlNode node3 = list2.Item(k);
                            if (node3 != null)
                            {
                                if (node3.Name.Equals("Alignments"))
                                {
                                    parentNode = node3;
                                    XmlNodeList list4 = node3.ChildNodes;
                                    for (int m = 0; m < list4.Count; m++)
                                    {
                                        if (list4.Item(m).Name.Equals("RRStringLineLayers"))
                                        {
                                            flag = true;
                                            break;
                                        }
                                    }
                                }
                                if (flag)
                                {
                                    break;
                                }
                            }
                        }
                        if (flag)
                        {
                            break;
                        }
                    }
                }
            }
            if (!flag)
            {
                XmlNode newChild = this.document.CreateNode(XmlNodeType.Element, "RRStringLineLayers", "");
                if (parentNode != null)
                {
                    parentNode.AppendChild(newChild);
                }
            }
            foreach (XmlNode node5 in childNodes)
            {
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
                if (node5.Name.Equals("Alignments"))
                {
                    XmlNodeList list5 = node5.ChildNodes;
                    for (int n = 0; n < list5.Count; n++)
                    {
                        XmlNode node6 = list5.Item(n);
                        if (node6.Name.Equals("Alignment"))
                        {
                            Application.DoEvents();
                            Cursor.Current = Cursors.WaitCursor;
                            string item = node6.Attributes["name"].Value.ToString();
                            if (!mainLine.Contains(item) && !stringLines.Contains(item))
                            {
                                bool flag2 = false;
                                for (int num4 = 0; num4 < mainLine.Count; num4++)
                                {
                                    if (!mainLine[num4].Equals(item) && alig)
                                    {
                                        flag2 = true;
                                    }
                                }
                                if ((mainLine.Count == 0) && alig)
                                {
                                    flag2 = true;
                                }
                                if (!list.Contains(item) && flag2)
                                {
                                    list.Add(item);
                                }
                            }
                        }
                    }
                }
                else if (node5.Name.Equals("HexagonLandXML"))
                {
                    XmlNodeList list6 = node5.ChildNodes;
                    for (int num5 = 0; num5 < list6.Count; num5++)
                    {
                        XmlNode node7 = list6.Item(num5);
                        if (node7.Name.Equals("Alignments"))
                        {
                            XmlNodeList list7 = node7.ChildNodes;
                            for (int num6 = 0; num6 < list7.Count; num6++)
                            {
                                XmlNode node8 = list7.Item(num6);
                                if (node8.Name.Equals("RRStringLineLayers"))
                                {
                                    for (int num7 = 0; num7 < list.Count; num7++)
                                    {
                                        XmlNode node9 = this.document.CreateNode(XmlNodeType.Element, "RRStringLineLayer", "");
                                        XmlAttribute attribute = this.document.CreateAttribute("name");
                                        attribute.Value = "AL" + num7 + " " + list[num7];
                                        node9.Attributes.Append(attribute);
                                        attribute = this.document.CreateAttribute("inclStringlines");
                                        attribute.Value = list[num7];
                                        node9.Attributes.Append(attribute);
                                        attribute = this.document.CreateAttribute("centreLine");
                                        attribute.Value = list[num7];
                                        node9.Attributes.Append(attribute);
                                        attribute = this.document.CreateAttribute("sorted");
                                        attribute.Value = "false";
                                        node9.Attributes.Append(attribute);
                                        node8.AppendChild(node9);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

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
                        DataSet set2 = DataSetCorridors[i];
                        XmlNode node2 = this.document.CreateNode(XmlNodeType.Element, "RRStringLineLayer", "");
                        XmlAttribute node = this.document.CreateAttribute("name");
                        node.Value = set2.DataSetName;
                        node.Value = "BL" + i + " " + node.Value;
                        node2.Attributes.Append(node);
                        node = this.document.CreateAttribute("inclStringlines");
                        node.Value = "";
                        string str = "";
                        for (int num2 = 0; num2 < dataSetAligs.Count; num2++)
                        {
                            if (dataSetAligs[num2].DataSetName.Equals("StringLines"))
                            {
                                set = dataSetAligs[num2];
                                break;
                            }
                        }
                        if (set != null)
                        {
                            foreach (DataTable table in set.Tables)
                            {
                                Application.DoEvents();
                                Cursor.Current = Cursors.WaitCursor;
                                if ((table.Rows.Count > 0) && table.TableName.Contains(set2.DataSetName))
                                {
                                    string str2 = table.Rows[0]["name"].ToString();
                                    if (Convert.ToDouble(table.Rows[0]["Length"].ToString()) > 0.0)
                                    {
                                        str = str + str2 + ",";
                                    }
                                }
                            }
                            node.Value = str.TrimEnd(new char[] { ',' });
                            node2.Attributes.Append(node);
                            node = this.document.CreateAttribute("centreLine");
                            DataTable table2 = set2.Tables[0];
                            string str3 = "";
                            try
                            {
                                str3 = table2.Rows[0]["aligRefs"].ToString();
                            }
                            catch (Exception)
                            {
                            }
                            int index = str3.IndexOf("=");
                            if (index > 0)
                            {
                                str3 = str3.Substring(0, index);
                            }
                            node.Value = str3;
                            node2.Attributes.Append(node);
                            node = this.document.CreateAttribute("sorted");
                            node.Value = "false";
                            node2.Attributes.Append(node);
                            newChild.AppendChild(node2);
                        }
                    }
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
                    XmlNode node4 = this.document.CreateNode(XmlNodeType.Element, "Roadway", "");
                    node = this.document.CreateAttribute("name");
                    node.Value = dataSet[i].DataSetName;
                    node4.Attributes.Append(node);
                    foreach (DataTable table in dataSet[i].Tables)
                    {
                        Application.DoEvents();
                        Cursor.Current = Cursors.WaitCursor;
                        if (table.Rows.Count <= 0)
                        {
                            break;
                        }
                        node = this.document.CreateAttribute("alignmentRefs");
                        node.Value = table.Rows[0]["aligRefs"].ToString();
                        node4.Attributes.Append(node);
                        node = this.document.CreateAttribute("surfaceRefs");
                        node.Value = table.Rows[0]["surfRefs"].ToString();
                        node4.Attributes.Append(node);
                        node = this.document.CreateAttribute("staStart");
                        node.Value = table.Rows[0]["staStart"].ToString();
                        node4.Attributes.Append(node);
                        node = this.document.CreateAttribute("staEnd");
                        node.Value = table.Rows[0]["staEnd"].ToString();
                        node4.Attributes.Append(node);
                        break;
                    }
                    if (dataSet[i].Tables.Count > 0)
                    {
                        newChild.AppendChild(node4);
                    }
                }
                if (dataSet.Count > 0)
                {
                    this.document["LandXML"].AppendChild(newChild);
                }
            }
        }

        public XmlNode AddParcelsLandXML(List<DataSet> dataSet)
        {
            XmlNode newChild = null;
            for (int i = 0; i < dataSet.Count; i++)
            {
                XmlAttribute node;
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
                XmlNode node3 = this.document.CreateNode(XmlNodeType.Element, "Parcels", "");
                node = this.document.CreateAttribute("name");
                node.Value = dataSet[i].DataSetName;
                node3.Attributes.Append(node);
                foreach (DataTable table in dataSet[i].Tables)
                {
                    Application.DoEvents();
                    Cursor.Current = Cursors.WaitCursor;
                    XmlNode node6 = this.document.CreateNode(XmlNodeType.Element, "Parcel", "");
                    node = this.document.CreateAttribute("name");
                    node.Value = table.TableName;
                    node6.Attributes.Append(node);
                    node = this.document.CreateAttribute("area");
                    node.Value = table.Rows[0]["area"].ToString();
                    node6.Attributes.Append(node);
                    XmlNode node7 = this.document.CreateNode(XmlNodeType.Element, "CoordGeom", "");
                    node6.AppendChild(node7);
                    foreach (DataRow row in table.Rows)
                    {
                        Application.DoEvents();
                        Cursor.Current = Cursors.WaitCursor;
                        if (row["type"].ToString().Equals("line"))
                        {
                            XmlNode node8 = this.document.CreateNode(XmlNodeType.Element, "Line", "");
                            XmlNode node9 = this.document.CreateNode(XmlNodeType.Element, "Start", "");
                            XmlNode node10 = this.document.CreateNode(XmlNodeType.Element, "End", "");
                            node9.InnerText = string.Format("{0} {1} {2}", row["sY"], row["sX"], row["sZ"]);
                            node10.InnerText = string.Format("{0} {1} {2}", row["eY"], row["eX"], row["eZ"]);
                            node8.AppendChild(node9);
                            node8.AppendChild(node10);
                            node7.AppendChild(node8);
                        }
                        else if (row["type"].ToString().Equals("curve"))
                        {
                            XmlNode node13 = this.document.CreateNode(XmlNodeType.Element, "Curve", "");
                            XmlNode node14 = this.document.CreateNode(XmlNodeType.Element, "Start", "");
                            XmlNode node15 = this.document.CreateNode(XmlNodeType.Element, "End", "");
                            XmlNode node16 = this.document.CreateNode(XmlNodeType.Element, "Center", "");
                            node14.InnerText = string.Format("{0} {1} {2}", row["sY"], row["sX"], row["sZ"]);
                            node15.InnerText = string.Format("{0} {1} {2}", row["eY"], row["eX"], row["eZ"]);
                            node16.InnerText = string.Format("{0} {1}", row["cY"], row["cX"]);
                            node13.AppendChild(node14);
                            node13.AppendChild(node16);
                            node13.AppendChild(node15);
                            node = this.document.CreateAttribute("rot");
                            node.Value = row["rot"].ToString();
                            node13.Attributes.Append(node);
                            node = this.document.CreateAttribute("length");
                            node.Value = row["length"].ToString();
                            node13.Attributes.Append(node);
                            node = this.document.CreateAttribute("radius");
                            node.Value = row["radius"].ToString();
                            node13.Attributes.Append(node);
                            node7.AppendChild(node13);
                        }
                    }
                    node3.AppendChild(node6);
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
                if (dataSet[i].Tables.Count > 0)
                {
                    this.document["LandXML"].AppendChild(node3);
                }
            }
            return newChild;
        }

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
                    XmlNode node2 = this.document.CreateNode(XmlNodeType.Element, "AreaCode", "");
                    attribute = this.document.CreateAttribute("CodeGroup");
                    attribute.Value = "";
                    node2.Attributes.Append(attribute);
                    attribute = this.document.CreateAttribute("color");
                    attribute.Value = "";
                    node2.Attributes.Append(attribute);
                    attribute = this.document.CreateAttribute("codeDesc");
                    attribute.Value = "";
                    node2.Attributes.Append(attribute);
                    attribute = this.document.CreateAttribute("code");
                    attribute.Value = "";
                    node2.Attributes.Append(attribute);
                    attribute = this.document.CreateAttribute("style");
                    attribute.Value = "";
                    node2.Attributes.Append(attribute);
                    node.AppendChild(node2);
                    XmlNode node3 = this.document.CreateNode(XmlNodeType.Element, "OnboardImages", "");
                    for (int i = 1; i <= 3; i++)
                    {
                        XmlNode node4 = this.document.CreateNode(XmlNodeType.Element, "DocFileRef", "");
                        attribute = this.document.CreateAttribute("name");
                        attribute.Value = "anySimpleType";
                        node4.Attributes.Append(attribute);
                        attribute = this.document.CreateAttribute("location");
                        attribute.Value = "http.//uri" + i;
                        node4.Attributes.Append(attribute);
                        attribute = this.document.CreateAttribute("fileType");
                        attribute.Value = "fileType" + i;
                        node4.Attributes.Append(attribute);
                        attribute = this.document.CreateAttribute("fileFormat");
                        attribute.Value = "fileFormat" + i;
                        node4.Attributes.Append(attribute);
                        attribute = this.document.CreateAttribute("xmlns");
                        attribute.Value = "http://www.landxml.org/schema/LandXML-1.2";
                        node4.Attributes.Append(attribute);
                        node3.AppendChild(node4);
                    }
                    node.AppendChild(node3);
                    this.HexaNode.AppendChild(node);
                }
            }
            return newChild;
        }

        public void AddSurfacesLandXML(List<DataSet> dataSet)
        {
            bool flag = false;
            XmlNode newChild = this.document.CreateNode(XmlNodeType.Element, "Surfaces", "");
            bool flag2 = true;
            for (int i = 0; i < dataSet.Count; i++)
            {
                Alrinor.expHexml.Refresh();
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
                DataSet set = dataSet[i];
                XmlAttribute node = this.document.CreateAttribute("name");
                XmlNodeList childNodes = this.document.DocumentElement.ChildNodes;
                XmlNode node2 = this.document.CreateNode(XmlNodeType.Element, "Surface", "");
                node.Value = set.DataSetName;
                node.Value = node.Value.Replace(" ", "_");
                node2.Attributes.Append(node);
                node = this.document.CreateAttribute("desc");
                node.Value = "";
                node2.Attributes.Append(node);
                XmlNode node3 = this.document.CreateNode(XmlNodeType.Element, "SourceData", "");
                XmlNode node4 = this.document.CreateNode(XmlNodeType.Element, "Boundaries", "");
                XmlNode node5 = this.document.CreateNode(XmlNodeType.Element, "Breaklines", "");
                XmlNode node6 = this.document.CreateNode(XmlNodeType.Element, "Definition", "");
                node = this.document.CreateAttribute("surfType");
                node.Value = "TIN";
                node6.Attributes.Append(node);
                XmlNode node7 = this.document.CreateNode(XmlNodeType.Element, "Pnts", "");
                IEnumerator enumerator = set.Tables.GetEnumerator();
                enumerator.MoveNext();
                DataTable current = (DataTable)enumerator.Current;
                try
                {
                    foreach (DataRow row in current.Rows)
                    {
                        Application.DoEvents();
                        Cursor.Current = Cursors.WaitCursor;
                        XmlNode node8 = this.document.CreateNode(XmlNodeType.Element, "P", "");
                        node = this.document.CreateAttribute("id");
                        node.Value = row["id"].ToString();
                        node8.Attributes.Append(node);
                        string str = string.Format("{0} {1} {2}", row["y"], row["x"], row["z"]).Replace(",", ".");
                        node8.InnerText = str;
                        node7.AppendChild(node8);
                    }
                }
                catch (OutOfMemoryException)
                {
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
                        MessageBox.Show(exception.Message + " " + exception.Source + " " + exception.StackTrace, "PelsaTia Link", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                flag = false;
                if (current.Rows.Count > 0)
                {
                    node6.AppendChild(node7);
                }
                GC.Collect();
                XmlNode node9 = this.document.CreateNode(XmlNodeType.Element, "Faces", "");
                enumerator.MoveNext();
                DataTable table2 = (DataTable)enumerator.Current;
                try
                {
                    foreach (DataRow row2 in table2.Rows)
                    {
                        Application.DoEvents();
                        Cursor.Current = Cursors.WaitCursor;
                        XmlNode node10 = this.document.CreateNode(XmlNodeType.Element, "F", "");
                        string str2 = string.Format("{0} {1} {2}", row2["f1"], row2["f2"], row2["f3"]);
                        node10.InnerText = str2;
                        node9.AppendChild(node10);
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
                catch (Exception exception2)
                {
                    if (!flag)
                    {
                        MessageBox.Show(exception2.Message + " " + exception2.Source + " " + exception2.StackTrace, "PelsaTia Link", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                flag = false;
                if (table2.Rows.Count > 0)
                {
                    node6.AppendChild(node9);
                }
                GC.Collect();
                enumerator.MoveNext();
                DataTable table3 = (DataTable)enumerator.Current;
                string str3 = "";
                int num2 = 1;
                string str4 = null;
                bool flag3 = false;
                try
                {
                    foreach (DataRow row3 in table3.Rows)
                    {
                        Application.DoEvents();
                        Cursor.Current = Cursors.WaitCursor;
                        if (Convert.ToInt32(row3["Nr"]) == num2)
                        {
                            flag3 = true;
                            str3 = str3 + row3["y"] + " " + row3["x"] + " " + row3["z"] + " ";
                            str3 = str3.Replace(",", ".");
                            str4 = row3["Nr"].ToString();
                        }
                        else
                        {
                            num2 = Convert.ToInt32(row3["Nr"]);
                            XmlNode node11 = this.document.CreateNode(XmlNodeType.Element, "PntList3D", "");
                            node11.InnerText = str3;
                            XmlNode node12 = this.document.CreateNode(XmlNodeType.Element, "Breakline", "");
                            node = this.document.CreateAttribute("brkType");
                            node.Value = "standard";
                            node12.Attributes.Append(node);
                            node = this.document.CreateAttribute("desc");
                            node.Value = str4;
                            node12.Attributes.Append(node);
                            node12.AppendChild(node11);
                            node5.AppendChild(node12);
                            str3 = "";
                            str3 = str3 + row3["y"] + " " + row3["x"] + " " + row3["z"] + " ";
                            str3 = str3.Replace(",", ".");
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
                catch (Exception exception3)
                {
                    if (!flag)
                    {
                        MessageBox.Show(exception3.Message + " " + exception3.Source + " " + exception3.StackTrace, "PelsaTia Link", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                flag = false;
                if (str3.Length != 0)
                {
                    XmlNode node13 = this.document.CreateNode(XmlNodeType.Element, "PntList3D", "");
                    node13.InnerText = str3;
                    XmlNode node14 = this.document.CreateNode(XmlNodeType.Element, "Breakline", "");
                    node = this.document.CreateAttribute("brkType");
                    node.Value = "standard";
                    node14.Attributes.Append(node);
                    node = this.document.CreateAttribute("desc");
                    node.Value = str4;
                    node14.Attributes.Append(node);
                    node14.AppendChild(node13);
                    node5.AppendChild(node14);
                }
                enumerator.MoveNext();
                DataTable table4 = (DataTable)enumerator.Current;
                string str5 = "";
                string str6 = "";
                int num4 = 1;
                bool flag4 = false;
                GC.Collect();
                try
                {
                    foreach (DataRow row4 in table4.Rows)
                    {
                        if (Convert.ToInt32(row4["Nr"]) == num4)
                        {
                            flag4 = true;
                            str5 = str5 + row4["y"] + " " + row4["x"] + " " + row4["z"] + " ";
                            str5 = str5.Replace(",", ".");
                        }
                        else
                        {
                            num4++;
                            XmlNode node15 = this.document.CreateNode(XmlNodeType.Element, "PntList3D", "");
                            node15.InnerText = str5;
                            XmlNode node16 = this.document.CreateNode(XmlNodeType.Element, "Boundary", "");
                            node = this.document.CreateAttribute("bndType");
                            node.Value = str6;
                            node16.Attributes.Append(node);
                            node = this.document.CreateAttribute("edgeTrim");
                            node.Value = "false";
                            node16.Attributes.Append(node);
                            node16.AppendChild(node15);
                            node4.AppendChild(node16);
                            str5 = "";
                            str5 = str5 + row4["y"] + " " + row4["x"] + " " + row4["z"] + " ";
                            str5 = str5.Replace(",", ".");
                        }
                        str6 = row4["Typ"].ToString();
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
                catch (Exception exception4)
                {
                    if (!flag)
                    {
                        MessageBox.Show(exception4.Message + " " + exception4.Source + " " + exception4.StackTrace, "VELROVEL_LandXML.dll LandXmlWriter.AddSurface()", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                if (str5.Length != 0)
                {
                    XmlNode node17 = this.document.CreateNode(XmlNodeType.Element, "PntList3D", "");
                    node17.InnerText = str5;
                    XmlNode node18 = this.document.CreateNode(XmlNodeType.Element, "Boundary", "");
                    node = this.document.CreateAttribute("bndType");
                    node.Value = str6;
                    node18.Attributes.Append(node);
                    node = this.document.CreateAttribute("edgeTrim");
                    node.Value = "false";
                    node18.Attributes.Append(node);
                    node18.AppendChild(node17);
                    node4.AppendChild(node18);
                }
                if (flag4)
                {
                    node3.AppendChild(node4);
                }
                if (flag3)
                {
                    node3.AppendChild(node5);
                }
                if (flag4 || flag3)
                {
                    node2.AppendChild(node3);
                }
                if ((current.Rows.Count > 0) && (table2.Rows.Count > 0))
                {
                    flag2 = false;
                    node2.AppendChild(node6);
                    newChild.AppendChild(node2);
                }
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
            if ((dataSet.Count > 0) && !flag2)
            {
                this.document["LandXML"].AppendChild(newChild);
            }
        }

        public bool Write()
        {
            bool flag = false;
            bool flag2 = false;
            try
            {
                this.document.Save(this.fileName);
                flag = true;
            }
            catch (OutOfMemoryException)
            {
                MessageBox.Show("No Memory", "DraroLia2013.dll", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                flag2 = true;
            }
            catch (Exception exception)
            {
                if (!flag2)
                {
                    MessageBox.Show(exception.Message + " " + exception.Source + " " + exception.StackTrace, "DraroLia2013.dll", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            return flag;
        }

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
                            foreach (XmlNode node2 in node.ChildNodes)
                            {
                                XmlNode node3;
                                Application.DoEvents();
                                Cursor.Current = Cursors.WaitCursor;
                                if (node2.Name.Equals("Alignment"))
                                {
                                    node3 = node2;
                                    string str = node2.Attributes["name"].Value.ToString();
                                    foreach (DataTable table in set.Tables)
                                    {
                                        Application.DoEvents();
                                        Cursor.Current = Cursors.WaitCursor;
                                        if (table.TableName.StartsWith("CrossSect"))
                                        {
                                            string str2 = table.TableName.Replace("CrossSect ", "");
                                            if (str2.Length >= 0x10)
                                            {
                                                str2 = str2.Substring(0, 0x10);
                                            }
                                            if (str.Equals(str2) && !stringLines.Contains(str2))
                                            {
                                                XmlAttribute attribute;
                                                XmlNode node5;
                                                XmlNode node6;
                                                XmlNode newChild = this.document.CreateNode(XmlNodeType.Element, "CrossSects", "");
                                                for (int j = 0; j < table.Rows.Count; j++)
                                                {
                                                    Application.DoEvents();
                                                    Cursor.Current = Cursors.WaitCursor;
                                                    XmlNode node4 = this.document.CreateNode(XmlNodeType.Element, "CrossSect", "");
                                                    node5 = this.document.CreateNode(XmlNodeType.Element, "CrossSectSurf", "");
                                                    node4.AppendChild(node5);
                                                    attribute = this.document.CreateAttribute("name");
                                                    attribute.Value = table.Rows[j]["CrossSectSurf"].ToString();
                                                    node5.Attributes.Append(attribute);
                                                    node6 = this.document.CreateNode(XmlNodeType.Element, "PntList2D", "");
                                                    node5.AppendChild(node6);
                                                    List<double> list = (List<double>)table.Rows[j]["PntList2D"];
                                                    string text2 = "";
                                                    for (int k = 0; k < list.Count; k++)
                                                    {
                                                        Application.DoEvents();
                                                        Cursor.Current = Cursors.WaitCursor;
                                                        if (k == (list.Count - 1))
                                                        {
                                                            string str3 = text2;
                                                            double num4 = list[k];
                                                            text2 = str3 + num4.ToString();
                                                        }
                                                        else
                                                        {
                                                            string str4 = text2;
                                                            double num5 = list[k];
                                                            text2 = str4 + num5.ToString() + " ";
                                                        }
                                                    }
                                                    node6.InnerText = text2;
                                                    attribute = this.document.CreateAttribute("sta");
                                                    attribute.Value = table.Rows[j]["station"].ToString();
                                                    node4.Attributes.Append(attribute);
                                                    newChild.AppendChild(node4);
                                                }
                                                if (table.Rows.Count > 0)
                                                {
                                                    node3.AppendChild(newChild);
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
                                XmlNode node2 = list.Item(i);
                                if (node2.Name.Equals("Alignment"))
                                {
                                    Application.DoEvents();
                                    Cursor.Current = Cursors.WaitCursor;
                                    string str = node2.Attributes["name"].Value.ToString();
                                    string str2 = "";
                                    str2 = set.DataSetName;
                                    int index = -1;
                                    int num3 = 0;
                                    while (num3 <= 9)
                                    {
                                        if (str.EndsWith("_" + num3))
                                        {
                                            index = str.LastIndexOf("_" + num3);
                                        }
                                        if (index != -1)
                                        {
                                            break;
                                        }
                                        num3++;
                                    }
                                    string str3 = str;
                                    if (index > 0)
                                    {
                                        str3 = str.Remove(index, str.Length - index);
                                    }
                                    string str4 = "";
                                    int num4 = str3.IndexOf("=");
                                    if (num4 > 0)
                                    {
                                        str4 = str3.Remove(num4, str3.Length - num4);
                                    }
                                    else
                                    {
                                        str4 = str3;
                                    }
                                    if ((str4.Equals(str2) && profiles.Contains(str3)) || str.Equals(str2))
                                    {
                                        XmlNode parentNode = this.document.CreateNode(XmlNodeType.Element, "Profile", "");
                                        XmlAttribute node5 = this.document.CreateAttribute("name");
                                        node5.Value = str;
                                        parentNode.Attributes.Append(node5);
                                        node2.AppendChild(parentNode);
                                        foreach (DataTable table in set.Tables)
                                        {
                                            string innerText = "";
                                            string text2 = table.TableName;
                                            int num6 = text2.IndexOf('=');
                                            text2 = text2.Substring(num6 + 1, text2.Length - num6 - 1);
                                            if (str.Contains(text2) || Alrinor.expHexml.main_line.Contains(str))
                                            {
                                                XmlNode node7 = this.document.CreateNode(XmlNodeType.Element, "ProfAlign", "");
                                                node5 = this.document.CreateAttribute("name");
                                                node5.Value = text2;
                                                node7.Attributes.Append(node5);
                                                if (table.Rows.Count > 0)
                                                {
                                                    innerText = table.Rows[0]["Type"].ToString();
                                                }
                                                if ((Alrinor.expHexml.main_line.Contains(str) && innerText.Equals("Profile")) || str.Contains(text2))
                                                {
                                                    foreach (DataRow row in table.Rows)
                                                    {
                                                        Application.DoEvents();
                                                        Cursor.Current = Cursors.WaitCursor;
                                                        XmlNode node8 = this.document.CreateNode(XmlNodeType.Element, "PVI", "");
                                                        XmlNode node9 = this.document.CreateNode(XmlNodeType.Element, "ParaCurve", "");
                                                        XmlNode node10 = this.document.CreateNode(XmlNodeType.Element, "CircCurve", "");
                                                        if (row["Typ"].Equals("Line"))
                                                        {
                                                            string str5 = string.Format("{0} {1}", row["station"], row["height"]).Replace(",", ".");
                                                            node8.InnerText = str5;
                                                            node7.AppendChild(node8);
                                                        }
                                                        else if (row["Typ"].Equals("Parabolic") || row["Typ"].Equals("AsymParabolic"))
                                                        {
                                                            node5 = this.document.CreateAttribute("length");
                                                            node5.Value = row["length"].ToString().Replace(",", ".");
                                                            node9.Attributes.Append(node5);
                                                            node5 = this.document.CreateAttribute("desc");
                                                            node5.Value = "";
                                                            node9.Attributes.Append(node5);
                                                            string str6 = string.Format("{0} {1}", row["station"], row["height"]).Replace(",", ".");
                                                            node9.InnerText = str6;
                                                            node7.AppendChild(node9);
                                                        }
                                                        else if (row["Typ"].Equals("Arc"))
                                                        {
                                                            node5 = this.document.CreateAttribute("length");
                                                            node5.Value = row["length"].ToString().Replace(",", ".");
                                                            node10.Attributes.Append(node5);
                                                            node5 = this.document.CreateAttribute("radius");
                                                            node5.Value = row["radius"].ToString().Replace(",", ".");
                                                            node10.Attributes.Append(node5);
                                                            string str7 = string.Format("{0} {1}", row["station"], row["height"]).Replace(",", ".");
                                                            node10.InnerText = str7;
                                                            node7.AppendChild(node10);
                                                        }
                                                    }
                                                    parentNode.AppendChild(node7);
                                                }
                                            }
                                            if (Alrinor.expHexml.main_line.Contains(str) && innerText.Equals("Profile"))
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
                                if (!set.DataSetName.Equals(table.TableName))
                                {
                                    XmlNode node3 = this.document.CreateNode(XmlNodeType.Element, "Alignment", "");
                                    XmlAttribute attribute = this.document.CreateAttribute("name");
                                    attribute.Value = table.TableName;
                                    node3.Attributes.Append(attribute);
                                    if (table.Rows.Count != 0)
                                    {
                                        Dictionary<double, double> dictionary = (Dictionary<double, double>)table.Rows[0]["Profile"];
                                        attribute = this.document.CreateAttribute("staStart");
                                        IEnumerator enumerator = ((IEnumerator)dictionary.Keys.GetEnumerator());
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
                                            node3.Attributes.Append(attribute);
                                            attribute = this.document.CreateAttribute("length");
                                            attribute.Value = table.Rows[0]["length"].ToString();
                                            if (Convert.ToDouble(attribute.Value) > 0.0)
                                            {
                                                node3.Attributes.Append(attribute);
                                                XmlNode node5 = this.document.CreateNode(XmlNodeType.Element, "CoordGeom", "");
                                                Dictionary<double, bool> dictionary2 = (Dictionary<double, bool>)table.Rows[0]["IsBreak"];
                                                XmlNode newChild = this.document.CreateNode(XmlNodeType.Element, "Line", "");
                                                attribute = this.document.CreateAttribute("staStart");
                                                Dictionary<double, double[]> dictionary3 = (Dictionary<double, double[]>)table.Rows[0]["List2D"];
                                                IEnumerator enumerator2 = ((IEnumerator)dictionary3.Keys.GetEnumerator());
                                                enumerator2.Reset();
                                                enumerator2.MoveNext();
                                                attribute.Value = enumerator.Current.ToString();
                                                newChild.Attributes.Append(attribute);
                                                XmlNode node7 = this.document.CreateNode(XmlNodeType.Element, "Start", "");
                                                double result = Convert.ToDouble(attribute.Value);
                                                double[] numArray = new double[2];
                                                bool flag = false;
                                                XmlNode node8;
                                                XmlAttribute attribute2;
                                                try
                                                {
                                                    dictionary2.TryGetValue(result, out flag);
                                                }
                                                catch (Exception exception2)
                                                {
                                                    MessageBox.Show("Isbreak.TryGetValue(" + exception2.StackTrace + "\n" + exception2.Message);
                                                }
                                                if (!flag)
                                                {
                                                    dictionary3.TryGetValue(result, out numArray);
                                                    node7.InnerText = string.Format("{0} {1}", numArray[0], numArray[1]).Replace(",", ".");
                                                    newChild.AppendChild(node7);
                                                    enumerator2.MoveNext();
                                                    result = Convert.ToDouble(enumerator2.Current);
                                                    dictionary3.TryGetValue(result, out numArray);
                                                    XmlNode node9 = this.document.CreateNode(XmlNodeType.Element, "End", "");
                                                    node9.InnerText = string.Format("{0} {1}", numArray[0], numArray[1]).Replace(",", ".");
                                                    newChild.AppendChild(node9);
                                                    node5.AppendChild(newChild);
                                                }
                                                try
                                                {
                                                    while (enumerator.MoveNext())
                                                    {
                                                        double num5;
                                                        try
                                                        {
                                                            newChild = this.document.CreateNode(XmlNodeType.Element, "Line", "");
                                                        }
                                                        catch (Exception exception3)
                                                        {
                                                            MessageBox.Show("lineNode" + exception3.StackTrace + "\n" + exception3.Message + "\n");
                                                        }
                                                        try
                                                        {
                                                            attribute = this.document.CreateAttribute("staStart");
                                                        }
                                                        catch (Exception exception4)
                                                        {
                                                            MessageBox.Show("attName" + exception4.StackTrace + "\n" + exception4.Message + "\n");
                                                        }
                                                        try
                                                        {
                                                            attribute.Value = enumerator.Current.ToString();
                                                        }
                                                        catch (Exception exception5)
                                                        {
                                                            MessageBox.Show(exception5.StackTrace + "\n" + exception5.Message + "\n" + enumerator.Current.ToString());
                                                        }
                                                        try
                                                        {
                                                            newChild.Attributes.Append(attribute);
                                                        }
                                                        catch (Exception exception6)
                                                        {
                                                            MessageBox.Show("lineNode.Attr" + exception6.StackTrace + "\n" + exception6.Message + "\n");
                                                        }
                                                        try
                                                        {
                                                            node7 = this.document.CreateNode(XmlNodeType.Element, "Start", "");
                                                        }
                                                        catch (Exception exception7)
                                                        {
                                                            MessageBox.Show("startNode = document.Creat" + exception7.StackTrace + "\n" + exception7.Message + "\n");
                                                        }
                                                        num5 = Convert.ToDouble(attribute.Value);
                                                        bool flag3 = false;
                                                        try
                                                        {
                                                            dictionary2.TryGetValue(num5, out flag3);
                                                        }
                                                        catch (Exception exception8)
                                                        {
                                                            MessageBox.Show("Isbreak.TryGetValue(" + exception8.StackTrace + "\n" + exception8.Message);
                                                        }
                                                        if (!flag3)
                                                        {
                                                            double[] numArray2 = new double[2];
                                                            bool flag4;
                                                            try
                                                            {
                                                                num5 = Math.Round(num5, 8);
                                                                dictionary3.TryGetValue(num5, out numArray2);
                                                            }
                                                            catch (Exception exception9)
                                                            {
                                                                MessageBox.Show("list2D.TryGetValue" + exception9.StackTrace + "\n" + exception9.Message);
                                                            }
                                                            try
                                                            {
                                                                node7.InnerText = string.Format("{0} {1}", numArray2[0], numArray2[1]).Replace(",", ".");
                                                            }
                                                            catch (Exception exception10)
                                                            {
                                                                MessageBox.Show("Inner text" + exception10.StackTrace + "\n" + exception10.Message + "\n");
                                                            }
                                                            try
                                                            {
                                                                newChild.AppendChild(node7);
                                                            }
                                                            catch (Exception exception11)
                                                            {
                                                                MessageBox.Show("lineNode.AppendChi" + exception11.StackTrace + "\n" + exception11.Message + "\n");
                                                            }
                                                            flag4 = false;
                                                            try
                                                            {
                                                                flag4 = enumerator2.MoveNext();
                                                            }
                                                            catch (Exception exception12)
                                                            {
                                                                MessageBox.Show("bNex stationList2d.MoveNext" + exception12.StackTrace + "\n" + exception12.Message + "\n");
                                                            }
                                                            if (flag4)
                                                            {
                                                                try
                                                                {
                                                                    result = Convert.ToDouble(enumerator2.Current);
                                                                    bool flag5 = false;
                                                                    dictionary2.TryGetValue(result, out flag5);
                                                                    if (flag5 || !flag5)
                                                                    {
                                                                        dictionary3.TryGetValue(result, out numArray);
                                                                        XmlNode node10 = this.document.CreateNode(XmlNodeType.Element, "End", "");
                                                                        node10.InnerText = string.Format("{0} {1}", numArray[0], numArray[1]).Replace(",", ".");
                                                                        newChild.AppendChild(node10);
                                                                        node5.AppendChild(newChild);
                                                                    }
                                                                }
                                                                catch (Exception exception13)
                                                                {
                                                                    MessageBox.Show("bnext" + exception13.StackTrace + "\n" + exception13.Message + "\n");
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            try
                                                            {
                                                                enumerator2.MoveNext();
                                                            }
                                                            catch (Exception exception14)
                                                            {
                                                                MessageBox.Show("stationList2D.MoveNext()" + exception14.StackTrace + "\n" + exception14.Message + "\n");
                                                            }
                                                        }
                                                    }
                                                }
                                                catch (Exception exception15)
                                                {
                                                    MessageBox.Show(exception15.StackTrace + "\n" + exception15.Message);
                                                }
                                                node3.AppendChild(node5);
                                                parentNode.AppendChild(node3);
                                                node8 = this.document.CreateNode(XmlNodeType.Element, "Profile", "");
                                                XmlNode node11 = this.document.CreateNode(XmlNodeType.Element, "ProfAlign", "");
                                                attribute2 = this.document.CreateAttribute("name");
                                                attribute2.Value = "";
                                                node11.Attributes.Append(attribute2);
                                                enumerator.Reset();
                                                enumerator.MoveNext();
                                                for (int j = 0; j < dictionary.Count; j++)
                                                {
                                                    XmlNode node12 = this.document.CreateNode(XmlNodeType.Element, "PVI", "");
                                                    double key = (double)enumerator.Current;
                                                    double num8;
                                                    dictionary.TryGetValue(key, out num8);
                                                    node12.InnerText = string.Format("{0} {1}", key.ToString(), num8.ToString()).Replace(",", ".");
                                                    bool flag6 = false;
                                                    dictionary2.TryGetValue(key, out flag6);
                                                    if (!flag6 || (j == (dictionary.Count - 1)))
                                                    {
                                                        node11.AppendChild(node12);
                                                    }
                                                    enumerator.MoveNext();
                                                }
                                                node8.AppendChild(node11);
                                                node3.AppendChild(node8);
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

        public void addAlignmentsLandXML(List<DataSet> dataSetAlig, List<string> aligNames, bool corridor, bool alig, List<string> profiles, List<string> corridorsAlig)
        {
            bool flag = false;
            bool flag2 = false;
            XmlNode parentNode = null;
            for (int i = 0; i < dataSetAlig.Count; i++)
            {
                Alrinor.expHexml.Refresh();
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
                DataSet set = dataSetAlig[i];
                if (parentNode == null)
                {
                    parentNode = this.document.CreateNode(XmlNodeType.Element, "Alignments", "");
                    XmlAttribute node = this.document.CreateAttribute("name");
                    node.Value = "";
                    parentNode.Attributes.Append(node);
                }
                for (int num2 = 0; num2 < profiles.Count; num2++)
                {
                    string str = profiles[num2];
                    int index = -1;
                    int num4 = 0;
                    while (num4 <= 9)
                    {
                        if (str.EndsWith("_" + num4))
                        {
                            index = str.LastIndexOf("_" + num4);
                        }
                        if (index != -1)
                        {
                            break;
                        }
                        num4++;
                    }
                    if (index > 0)
                    {
                        str = str.Remove(index, str.Length - index);
                    }
                    profiles[num2] = str;
                }
                double num5 = 0.0;
                bool flag3 = true;
                int num6 = 0;
                foreach (DataTable table in set.Tables)
                {
                    flag3 = true;
                    Application.DoEvents();
                    Cursor.Current = Cursors.WaitCursor;
                    XmlNode newChild = this.document.CreateNode(XmlNodeType.Element, "Alignment", "");
                    XmlAttribute node2 = this.document.CreateAttribute("name");
                    node2.Value = table.TableName;
                    int num7 = -1;
                    int num8 = 0;
                    while (num8 <= 9)
                    {
                        if (node2.Value.EndsWith("_" + num8))
                        {
                            num7 = node2.Value.LastIndexOf("_" + num8);
                        }
                        if (num7 != -1)
                        {
                            break;
                        }
                        num8++;
                    }
                    string str2 = node2.Value;
                    if (num7 > 0)
                    {
                        str2 = node2.Value.Remove(num7, node2.Value.Length - num7);
                    }
                    bool flag4 = false;
                    if (aligNames != null)
                    {
                        if (aligNames.Count > 0)
                        {
                            for (int index = 0; index < aligNames.Count; index++)
                            {
                                string text2 = aligNames[index];
                                if ((node2.Value.StartsWith(text2) && profiles.Contains(str2)) || node2.Value.Equals(text2))
                                {
                                    bool flag5 = false;
                                    for (int num9 = 0; num9 < Alrinor.expHexml.main_line.Count; num9++)
                                    {
                                        string text3 = Alrinor.expHexml.main_line[num9];
                                        if (text3.Equals(text2) && (corridorsAlig.Contains(text3) && node2.Value.Equals(text2)))
                                        {
                                            num6 = 0;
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
                                        if (text3.Equals(text2) && (corridorsAlig.Contains(text3) && node2.Value.StartsWith(text2)))
                                        {
                                            num6++;
                                            if (alig)
                                            {
                                                flag5 = false;
                                                break;
                                            }
                                            flag5 = true;
                                            flag3 = false;
                                            break;
                                        }
                                        if ((!corridor && profiles.Contains(str2)) || (alig && profiles.Contains(str2)))
                                        {
                                            flag5 = false;
                                            flag3 = false;
                                        }
                                        else if ((alig && node2.Value.Equals(text2)) && !Alrinor.expHexml.main_line.Contains(text2))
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
                                    if (flag5)
                                    {
                                        continue;
                                    }
                                    flag3 = false;
                                    flag4 = true;
                                    break;
                                }
                                if (corridor)
                                {
                                    for (int num10 = 0; num10 < Alrinor.expHexml.main_line.Count; num10++)
                                    {
                                        string str4 = Alrinor.expHexml.main_line[num10];
                                        if (str4.Equals(str2) && corridorsAlig.Contains(str4))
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
                            for (int num11 = 0; num11 < Alrinor.expHexml.main_line.Count; num11++)
                            {
                                string str5 = Alrinor.expHexml.main_line[num11];
                                if (str5.Equals(node2.Value) && corridorsAlig.Contains(str5))
                                {
                                    num6 = 0;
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
                                if (node2.Value.StartsWith(str5) && corridorsAlig.Contains(str5))
                                {
                                    num6++;
                                    if (corridor)
                                    {
                                        if (num6 >= 2)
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
                                flag3 = false;
                            }
                        }
                    }
                    newChild.Attributes.Append(node2);
                    node2 = this.document.CreateAttribute("staStart");
                    node2.Value = table.Rows[0]["sta Start"].ToString();
                    newChild.Attributes.Append(node2);
                    node2 = this.document.CreateAttribute("length");
                    node2.Value = table.Rows[0]["LengthAlig"].ToString();
                    num5 = Convert.ToDouble(table.Rows[0]["LengthAlig"].ToString());
                    newChild.Attributes.Append(node2);
                    XmlNode node3 = this.document.CreateNode(XmlNodeType.Element, "CoordGeom", "");
                    foreach (DataRow current in table.Rows)
                    {
                        XmlNode node4;
                        Application.DoEvents();
                        Cursor.Current = Cursors.WaitCursor;
                        string text4 = null;
                        text4 = current["Type"].ToString();
                        if (text4.Equals("Line"))
                        {
                            flag = true;
                            node4 = this.document.CreateNode(XmlNodeType.Element, "Line", "");
                            node2 = this.document.CreateAttribute("staStart");
                            node2.Value = current["elmStaStart"].ToString().Replace(",", ".");
                            node4.Attributes.Append(node2);
                            node2 = this.document.CreateAttribute("length");
                            node2.Value = current["Length"].ToString().Replace(",", ".");
                            node4.Attributes.Append(node2);
                            node2 = this.document.CreateAttribute("dir");
                            node2.Value = current["Direction"].ToString().Replace(",", ".");
                            node4.Attributes.Append(node2);
                            XmlNode node5 = this.document.CreateNode(XmlNodeType.Element, "Start", "");
                            node5.InnerText = string.Format("{0} {1}", current["Start y"], current["Start x"]).Replace(",", ".");
                            node4.AppendChild(node5);
                            XmlNode node6 = this.document.CreateNode(XmlNodeType.Element, "End", "");
                            node6.InnerText = string.Format("{0} {1}", current["End y"], current["End x"]).Replace(",", ".");
                            node4.AppendChild(node6);
                            node3.AppendChild(node4);
                        }
                        else if (text4.Equals("Arc"))
                        {
                            flag = true;
                            node4 = this.document.CreateNode(XmlNodeType.Element, "Curve", "");
                            node2 = this.document.CreateAttribute("staStart");
                            node2.Value = current["elmStaStart"].ToString().Replace(",", ".");
                            node4.Attributes.Append(node2);
                            node2 = this.document.CreateAttribute("length");
                            node2.Value = current["Length"].ToString().Replace(",", ".");
                            node4.Attributes.Append(node2);
                            node2 = this.document.CreateAttribute("rot");
                            double num12 = double.Parse(current["Radius"].ToString());
                            if (num12 > 0.0)
                            {
                                node2.Value = "cw";
                            }
                            else if (num12 < 0.0)
                            {
                                node2.Value = "ccw";
                            }
                            node4.Attributes.Append(node2);
                            node2 = this.document.CreateAttribute("crvType");
                            node2.Value = "arc";
                            node4.Attributes.Append(node2);
                            node2 = this.document.CreateAttribute("radius");
                            node2.Value = Convert.ToString(Math.Abs(num12)).Replace(",", ".");
                            node4.Attributes.Append(node2);
                            XmlNode node7 = this.document.CreateNode(XmlNodeType.Element, "Start", "");
                            node7.InnerText = string.Format("{0} {1}", current["Start y"], current["Start x"]).Replace(",", ".");
                            node4.AppendChild(node7);
                            XmlNode node8 = this.document.CreateNode(XmlNodeType.Element, "Center", "");
                            if (!current["Mid y"].ToString().Equals("0") || !current["Mid x"].ToString().Equals("0"))
                            {
                                node8.InnerText = string.Format("{0} {1}", current["Mid y"], current["Mid x"]).Replace(",", ".");
                                node4.AppendChild(node8);
                            }
                            XmlNode node9 = this.document.CreateNode(XmlNodeType.Element, "End", "");
                            node9.InnerText = string.Format("{0} {1}", current["End y"], current["End x"]).Replace(",", ".");
                            node4.AppendChild(node9);
                            XmlNode node10 = this.document.CreateNode(XmlNodeType.Element, "PI", "");
                            node10.InnerText = string.Format("{0} {1}", current["Pi y"], current["Pi x"]).Replace(",", ".");
                            node4.AppendChild(node10);
                            node3.AppendChild(node4);
                        }
                        else if (text4.Equals("Spiral"))
                        {
                            flag = true;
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
                            double num13 = double.Parse(current["Ubergang"].ToString());
                            if (num13 > 0.0)
                            {
                                node2.Value = "cw";
                            }
                            else if (num13 < 0.0)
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
                            XmlNode node11 = this.document.CreateNode(XmlNodeType.Element, "Start", "");
                            node11.InnerText = string.Format("{0} {1}", current["Start y"], current["Start x"]).Replace(",", ".");
                            node4.AppendChild(node11);
                            XmlNode node12 = this.document.CreateNode(XmlNodeType.Element, "PI", "");
                            node12.InnerText = string.Format("{0} {1}", current["PI y"], current["PI x"]).Replace(",", ".");
                            node4.AppendChild(node12);
                            XmlNode node13 = this.document.CreateNode(XmlNodeType.Element, "End", "");
                            node13.InnerText = string.Format("{0} {1}", current["End y"], current["End x"]).Replace(",", ".");
                            node4.AppendChild(node13);
                            node3.AppendChild(node4);
                        }
                    }
                    if (num5 > 0.0)
                    {
                        if (flag4 && !flag3)
                        {
                            newChild.AppendChild(node3);
                            parentNode.AppendChild(newChild);
                            flag2 = true;
                        }
                        else if (flag3)
                        {
                            newChild.AppendChild(node3);
                            parentNode.AppendChild(newChild);
                            flag2 = true;
                        }
                    }
                    if (flag2 && (Alrinor.expHexml != null))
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
                if ((set.Tables.Count > 0) && flag)
                {
                    if (flag2)
                    {
                        this.document["LandXML"].AppendChild(parentNode);
                    }
                }
            }
        }

        public void substringAlignments16CharMaxNoBlank()
        {
            List<string> list = new List<string>();
            string item = "";
            string str2 = "";
            XmlNodeList list2 = this.document.SelectNodes("/LandXML/Alignments");
            for (int i = 0; i < list2.Count; i++)
            {
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
                XmlNode node = list2.Item(i);
                if (node.Name.Equals("Alignments"))
                {
                    XmlNodeList list3 = node.ChildNodes;
                    for (int j = 0; j < list3.Count; j++)
                    {
                        if ((j % 2) == 0)
                        {
                            Application.DoEvents();
                        }
                        Cursor.Current = Cursors.WaitCursor;
                        XmlNode node2 = list3.Item(j);
                        if (node2.Name.Equals("Alignment"))
                        {
                            Application.DoEvents();
                            Cursor.Current = Cursors.WaitCursor;
                            string str3 = node2.Attributes["name"].Value.ToString();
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
                            if (list.Contains(str3))
                            {
                                item = str3;
                                if (str3.EndsWith("_1"))
                                {
                                    str3 = str3.Remove(str3.Length - 2, 2);
                                    str3 = str3 + "_2";
                                    str2 = str3;
                                }
                            }
                            list.Add(str3);
                            node2.Attributes["name"].Value = str3;
                            XmlNodeList list4 = node2.ChildNodes;
                            for (int k = 0; k < list4.Count; k++)
                            {
                                XmlNode node3 = list4.Item(k);
                                if (node3.Name.Equals("Profile"))
                                {
                                    string innerText = null;
                                    try
                                    {
                                        innerText = node3.Attributes["name"].Value.ToString();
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
                                        node3.Attributes["name"].Value = innerText;
                                    }
                                }
                                XmlNode node4 = node3.ChildNodes.Item(0);
                                if ((node4 != null) && node4.Name.Equals("ProfAlign"))
                                {
                                    string str4 = null;
                                    try
                                    {
                                        str4 = node4.Attributes["name"].Value.ToString();
                                    }
                                    catch (Exception)
                                    {
                                        str4 = null;
                                    }
                                    if (str4 != null)
                                    {
                                        if (str4.Length > 0x10)
                                        {
                                            str4 = str4.Remove(0, str4.Length - 0x10);
                                        }
                                        str4 = str4.Replace(" ", "_");
                                        node4.Attributes["name"].Value = str4;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            list.Clear();
            List<string> list5 = new List<string>();
            XmlNodeList list6 = this.document.SelectNodes("/LandXML/HexagonLandXML/Alignments");
            for (int m = 0; m < list6.Count; m++)
            {
                XmlNode node5 = list6.Item(m);
                if (node5.Name.Equals("Alignments"))
                {
                    XmlNodeList list7 = node5.ChildNodes;
                    for (int n = 0; n < list7.Count; n++)
                    {
                        if ((n % 2) == 0)
                        {
                            Application.DoEvents();
                        }
                        XmlNode node6 = list7.Item(n);
                        if (node6.Name.Equals("Alignment"))
                        {
                            string str5 = node6.Attributes["name"].Value.ToString();
                            int num6 = str5.IndexOf('=');
                            if (num6 > 0)
                            {
                                str5 = str5.Substring(num6 + 1, (str5.Length - num6) - 1);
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
                                    str2 = str5;
                                }
                            }
                            list.Add(str5);
                            node6.Attributes["name"].Value = str5;
                            XmlNodeList list8 = node6.ChildNodes;
                            for (int num7 = 0; num7 < list8.Count; num7++)
                            {
                                XmlNode node7 = list8.Item(num7);
                                if (node7.Name.Equals("DisplayAttributes"))
                                {
                                    string name = node7.Attributes["lineName"].Value.ToString();
                                    int num8 = name.IndexOf('=');
                                    if (num8 > 0)
                                    {
                                        name = name.Substring(num8 + 1, (name.Length - num8) - 1);
                                    }
                                    if (name.Length > 0x10)
                                    {
                                        name = name.Remove(0, name.Length - 0x10);
                                    }
                                    name = name.Replace(" ", "_");
                                    if (list5.Contains(name))
                                    {
                                        item = name;
                                        if (name.EndsWith("_1"))
                                        {
                                            name = name.Remove(name.Length - 2, 2);
                                            name = name + "_2";
                                            str2 = name;
                                        }
                                    }
                                    list5.Add(str5);
                                    node7.Attributes["lineName"].Value = name;
                                }
                            }
                        }
                        else if (node6.Name.Equals("RRStringLineLayers"))
                        {
                            XmlNodeList list9 = node6.ChildNodes;
                            for (int num9 = 0; num9 < list9.Count; num9++)
                            {
                                XmlNode node8 = list9.Item(num9);
                                if (node8.Name.Equals("RRStringLineLayer"))
                                {
                                    string str7 = node8.Attributes["name"].Value.ToString();
                                    string str8 = "";
                                    int num10 = str7.IndexOf(' ');
                                    if (num10 > 0)
                                    {
                                        str8 = str7.Substring(0, num10);
                                    }
                                    int num11 = str7.IndexOf('=');
                                    if (num11 > 0)
                                    {
                                        str7 = str7.Substring(num11 + 1, (str7.Length - num11) - 1);
                                    }
                                    if (str7.Length > 0x10)
                                    {
                                        str7 = str7.Substring(0, 0x10);
                                    }
                                    if (num11 > 0)
                                    {
                                        str7 = str8 + " " + str7;
                                    }
                                    node8.Attributes["name"].Value = str7;
                                    if (str8.StartsWith("AL"))
                                    {
                                        string str9 = node8.Attributes["inclStringlines"].Value.ToString();
                                        num11 = str9.IndexOf('=');
                                        if (num11 > 0)
                                        {
                                            str9 = str9.Substring(num11 + 1, (str9.Length - num11) - 1);
                                        }
                                        if (str9.Length > 0x10)
                                        {
                                            str9 = str9.Remove(0, str9.Length - 0x10);
                                        }
                                        str9 = str9.Replace(" ", "_");
                                        if (str9.Equals(item))
                                        {
                                            str9 = str2;
                                        }
                                        node8.Attributes["inclStringlines"].Value = str9;
                                        string str10 = node8.Attributes["centreLine"].Value.ToString();
                                        num11 = str10.IndexOf('=');
                                        if (num11 > 0)
                                        {
                                            str10 = str10.Substring(num11 + 1, (str10.Length - num11) - 1);
                                        }
                                        if (str10.Length > 0x10)
                                        {
                                            str10 = str10.Remove(0, str10.Length - 0x10);
                                        }
                                        str10 = str10.Replace(" ", "_");
                                        node8.Attributes["centreLine"].Value = str10;
                                    }
                                    else if (str8.StartsWith("BL"))
                                    {
                                        string str11 = node8.Attributes["inclStringlines"].Value.ToString();
                                        string[] strArray = str11.Split(new char[] { ',' });
                                        str11 = "";
                                        List<string> list10 = new List<string>();
                                        for (int num12 = 0; num12 < strArray.Length; num12++)
                                        {
                                            string str12 = strArray[num12];
                                            if (str12.Length > 0x10)
                                            {
                                                str12 = str12.Remove(0, str12.Length - 0x10);
                                            }
                                            str12 = str12.Replace(" ", "_");
                                            if (list10.Contains(str12))
                                            {
                                                item = str12;
                                                if (str12.EndsWith("_1"))
                                                {
                                                    str12 = str12.Remove(str12.Length - 2, 2);
                                                    str12 = str12 + "_2";
                                                    str2 = str12;
                                                }
                                            }
                                            list10.Add(str12);
                                            if (num12 == (strArray.Length - 1))
                                            {
                                                str11 = str11 + str12;
                                            }
                                            else
                                            {
                                                str11 = str11 + str12 + ",";
                                            }
                                        }
                                        node8.Attributes["inclStringlines"].Value = str11;
                                        string innerText = node8.Attributes["centreLine"].Value.ToString();
                                        if (innerText.Length > 0x10)
                                        {
                                            innerText = innerText.Remove(0, innerText.Length - 0x10);
                                        }
                                        innerText = innerText.Replace(" ", "_");
                                        node8.Attributes["centreLine"].Value = innerText;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public void addAlignmentsHeXML(List<DataSet> dataSet, bool corridor, List<string> aligs, bool alig, List<string> profiles, List<string> corridorsAlig)
        {
            XmlNode documentElement = this.document.DocumentElement;
            XmlNode parentNode = null;
            bool flag2 = false;
            bool flag3 = false;
            for (int i = 0; i < dataSet.Count; i++)
            {
                Alrinor.expHexml.Refresh();
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
                DataSet set = dataSet[i];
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
                int num2 = 0;
                foreach (DataTable table in set.Tables)
                {
                    bool flag5 = true;
                    bool flag6 = false;
                    Application.DoEvents();
                    Cursor.Current = Cursors.WaitCursor;
                    if (table.Rows.Count > 0)
                    {
                        string s = "";
                        bool flag7 = true;
                        try
                        {
                            s = table.Rows[0]["Length"].ToString();
                        }
                        catch (Exception)
                        {
                            flag7 = false;
                        }
                        if (flag7 && s != "")
                        {
                            Convert.ToDouble(s);
                        }
                    }
                    if (table.TableName.StartsWith("Alignment"))
                    {
                        if (corridor && table.TableName.Contains("StringLine"))
                        {
                            flag3 = true;
                            newChild = this.document.CreateNode(XmlNodeType.Element, "Alignment", "");
                            XmlAttribute attribute = this.document.CreateAttribute("name");
                            attribute.Value = table.Rows[0]["name"].ToString();
                            newChild.Attributes.Append(attribute);
                            if (Convert.ToDouble(table.Rows[0]["Length"].ToString()) > 0.0)
                            {
                                parentNode.AppendChild(newChild);
                            }
                        }
                        else if (!table.TableName.Contains("StringLine"))
                        {
                            flag3 = true;
                            newChild = this.document.CreateNode(XmlNodeType.Element, "Alignment", "");
                            XmlAttribute node3 = this.document.CreateAttribute("name");
                            node3.Value = table.Rows[0]["name"].ToString();
                            string str = node3.Value;
                            int index = -1;
                            for (int num3 = 0; num3 <= 9; num3++)
                            {
                                if (str.EndsWith("_" + num3))
                                {
                                    index = str.LastIndexOf("_" + num3);
                                }
                                if (index != -1)
                                {
                                    break;
                                }
                            }
                            if (index > 0)
                            {
                                str = str.Remove(index, str.Length - index);
                            }
                            if (aligs != null)
                            {
                                if (aligs.Count > 0)
                                {
                                    for (int j = 0; j < aligs.Count; j++)
                                    {
                                        string a = aligs[j];
                                        if ((node3.Value.StartsWith(a) && profiles.Contains(str)) || node3.Value.Equals(a))
                                        {
                                            bool flag8 = false;
                                            for (int k = 0; k < Alrinor.expHexml.main_line.Count; k++)
                                            {
                                                string str3 = Alrinor.expHexml.main_line[k];
                                                if (str3.Equals(a) && (corridorsAlig.Contains(str3) && node3.Value.Equals(a)))
                                                {
                                                    num2 = 0;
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
                                                if (str3.Equals(a) && (corridorsAlig.Contains(str3) && node3.Value.StartsWith(a)))
                                                {
                                                    num2++;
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
                                                if ((!corridor && profiles.Contains(str)) || (alig && profiles.Contains(str)))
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
                                                string str4 = Alrinor.expHexml.main_line[m];
                                                if (str4.Equals(str) && corridorsAlig.Contains(str4))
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
                                    for (int n = 0; n < Alrinor.expHexml.main_line.Count; n++)
                                    {
                                        string str5 = Alrinor.expHexml.main_line[n];
                                        if (str5.Equals(node3.Value) && corridorsAlig.Contains(str5))
                                        {
                                            num2 = 0;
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
                                        if (node3.Value.StartsWith(str5) && corridorsAlig.Contains(str5))
                                        {
                                            num2++;
                                            if (corridor)
                                            {
                                                if (num2 >= 2)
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
                            if (!flag5 && flag6)
                            {
                                parentNode.AppendChild(newChild);
                                flag2 = true;
                            }
                            else if (flag5)
                            {
                                parentNode.AppendChild(newChild);
                                flag2 = true;
                            }
                        }
                    }
                    else if (table.TableName.StartsWith("DisplayAttributes"))
                    {
                        if (corridor && table.TableName.Contains("StringLine"))
                        {
                            XmlNode node4 = this.document.CreateNode(XmlNodeType.Element, "DisplayAttributes", "");
                            XmlAttribute attribute2 = this.document.CreateAttribute("lineStyle");
                            attribute2.Value = table.Rows[0]["LineSty"].ToString();
                            node4.Attributes.Append(attribute2);
                            attribute2 = this.document.CreateAttribute("lineWidth");
                            attribute2.Value = table.Rows[0]["LineW"].ToString();
                            node4.Attributes.Append(attribute2);
                            attribute2 = this.document.CreateAttribute("lineColor");
                            attribute2.Value = table.Rows[0]["LineColor"].ToString();
                            node4.Attributes.Append(attribute2);
                            attribute2 = this.document.CreateAttribute("lineName");
                            attribute2.Value = table.Rows[0]["LineName"].ToString();
                            node4.Attributes.Append(attribute2);
                            newChild.AppendChild(node4);
                        }
                        else if (!table.TableName.Contains("StringLine"))
                        {
                            XmlNode node6 = this.document.CreateNode(XmlNodeType.Element, "DisplayAttributes", "");
                            XmlAttribute attribute3 = this.document.CreateAttribute("lineStyle");
                            attribute3.Value = table.Rows[0]["LineSty"].ToString();
                            node6.Attributes.Append(attribute3);
                            attribute3 = this.document.CreateAttribute("lineWidth");
                            attribute3.Value = table.Rows[0]["LineW"].ToString();
                            node6.Attributes.Append(attribute3);
                            attribute3 = this.document.CreateAttribute("lineColor");
                            attribute3.Value = table.Rows[0]["LineColor"].ToString();
                            node6.Attributes.Append(attribute3);
                            attribute3 = this.document.CreateAttribute("lineName");
                            attribute3.Value = table.Rows[0]["LineName"].ToString();
                            node6.Attributes.Append(attribute3);
                            newChild.AppendChild(node6);
                        }
                    }
                }
                if ((set.Tables.Count > 0) && flag3)
                {
                    if (flag2)
                    {
                        this.HexaNode.AppendChild(parentNode);
                    }
                }
            }
        }

        public void removeAlignment(string achsname)
        {
            foreach (XmlNode node in this.document.DocumentElement.ChildNodes)
            {
                if (node.Name.Equals("Alignments"))
                {
                    foreach (XmlNode node2 in node.ChildNodes)
                    {
                        if (node2.Name.Equals("Alignment") && node2.Attributes["name"].Value.ToString().Equals(achsname))
                        {
                            node.RemoveChild(node2);
                            break;
                        }
                    }
                }
            }
        }

        public void AddProfile(DataSet dataSet, string achsNummer, string achsname)
        {
            string strB = "VESTRA -" + achsNummer.Replace("Vestra", "") + " - " + achsname;
            foreach (XmlNode node in this.document.DocumentElement.ChildNodes)
            {
                if (node.Name.Equals("Alignments"))
                {
                    foreach (XmlNode node2 in node.ChildNodes)
                    {
                        if (node2.Name.Equals("Alignment"))
                        {
                            string strA = node2.Attributes["name"].Value.ToString();
                            if (strA.Equals(strB))
                            {
                                if (dataSet.Tables.Count == 0)
                                {
                                    return;
                                }
                                XmlNode parentNode = this.document.CreateNode(XmlNodeType.Element, "Profile", "");
                                XmlAttribute newAttribute = this.document.CreateAttribute("name");
                                newAttribute.Value = strA;
                                parentNode.Attributes.Append(newAttribute);
                                node2.AppendChild(parentNode);
                                foreach (DataTable table in dataSet.Tables)
                                {
                                    XmlNode node4;
                                    string tableName = table.TableName;
                                    XmlNode newChild = this.document.CreateNode(XmlNodeType.Element, "ProfAlign", "");
                                    newAttribute = this.document.CreateAttribute("name");
                                    newAttribute.Value = tableName;
                                    newChild.Attributes.Append(newAttribute);
                                    foreach (DataRow row in table.Rows)
                                    {
                                        XmlNode node5 = this.document.CreateNode(XmlNodeType.Element, "PVI", "");
                                        node4 = this.document.CreateNode(XmlNodeType.Element, "ParaCurve", "");
                                        if (row["Typ"].Equals("Line"))
                                        {
                                            string innerText = string.Format("{0} {1}", row["station"], row["height"]).Replace(",", ".");
                                            node5.InnerText = innerText;
                                            newChild.AppendChild(node5);
                                        }
                                        else if (row["Typ"].Equals("SymParabolic"))
                                        {
                                            newAttribute = this.document.CreateAttribute("length");
                                            newAttribute.Value = row["length"].ToString().Replace(",", ".");
                                            node4.Attributes.Append(newAttribute);
                                            string str4 = string.Format("{0} {1}", row["station"], row["height"]).Replace(",", ".");
                                            node4.InnerText = str4;
                                            newChild.AppendChild(node4);
                                        }
                                    }
                                    parentNode.AppendChild(newChild);
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }

        public void AddCrossSection(DataSet dataSet, string achsNummer, string achsname)
        {
            string strB = "VESTRA -" + achsNummer.Replace("Vestra", "") + " - " + achsname;
            foreach (XmlNode node in this.document.DocumentElement.ChildNodes)
            {
                if (node.Name.Equals("Alignments"))
                {
                    foreach (XmlNode node2 in node.ChildNodes)
                    {
                        if (node2.Name.Equals("Alignment"))
                        {
                            string strA = node2.Attributes["name"].Value.ToString();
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
                                    XmlNode node4;
                                    XmlNode node6;
                                    string tableName = table.TableName;
                                    XmlNode newChild = this.document.CreateNode(XmlNodeType.Element, "CrossSect", "");
                                    newAttribute = this.document.CreateAttribute("sta");
                                    newAttribute.Value = tableName.Replace(",", ".");
                                    newChild.Attributes.Append(newAttribute);
                                    foreach (DataRow row in table.Rows)
                                    {
                                        node6 = this.document.CreateNode(XmlNodeType.Element, "CrossSectSurf", "");
                                        newAttribute = this.document.CreateAttribute("name");
                                        newAttribute.Value = row["name"].ToString();
                                        node6.Attributes.Append(newAttribute);
                                        node4 = this.document.CreateNode(XmlNodeType.Element, "PntList2D", "");
                                        object[] itemArray = row.ItemArray;
                                        string str4 = "";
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
                                                    str4 = str4 + " ";
                                                }
                                                str4 = str4 + itemArray[i].ToString().Replace(",", ".");
                                            }
                                        }
                                        node4.InnerText = str4;
                                        node6.AppendChild(node4);
                                        if ((itemArray.Length > 3) && (itemArray[3].ToString() != ""))
                                        {
                                            List<string> list = new List<string>();
                                            XmlNode node7 = this.document.CreateNode(XmlNodeType.Element, "Feature", "");
                                            XmlAttribute attribute = this.document.CreateAttribute("code");
                                            attribute.Value = "RR Vertex Name";
                                            node7.Attributes.Append(attribute);
                                            string str5 = "";
                                            for (int j = 3; j < itemArray.Length; j += 3)
                                            {
                                                if (itemArray[j].ToString().Equals(""))
                                                {
                                                    break;
                                                }
                                                if (j == 3)
                                                {
                                                    str5 = itemArray[j].ToString();
                                                }
                                                else
                                                {
                                                    str5 = str5 + "," + itemArray[j].ToString();
                                                }
                                                list.Add(itemArray[j].ToString());
                                            }
                                            node7.InnerText = str5;
                                            node6.AppendChild(node7);
                                        }
                                        newChild.AppendChild(node6);
                                    }
                                    parentNode.AppendChild(newChild);
                                }
                                node2.AppendChild(parentNode);
                                break;
                            }
                        }
                    }
                }
            }
        }
    }
}
