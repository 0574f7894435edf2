/*
 * Parses a HeXML document and turns its LandXML elements into plain lists, DataTables and
 * DataSets, and each reader adds a summary object for what it imports to m_List_CivilObjs. The
 * constructor loads the XML once and caches the coordinates of named CgPoints, so that later
 * Start, End, Center or P elements that carry only a pntRef can be resolved. ReadPointsLandXML
 * must run before ReadPointsHeXML, because it stores the merged points and group names that the
 * latter reads; the other readers do not depend on each other. Each reader reports an exception in
 * a message box and returns null, and FreeMem drops the document and every cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using PelsaTiaLinkNet.Objects;

namespace PelsaTia
{
	/// Reads a HeXML file (LandXML 1.2 + HexagonLandXML) into the lists and DataSets of importHeXML.
	/// Coordinates in the file are "N E Z"; Point3D x = N, y = E.
	public class HeXMLReader
	{
		#region Memeber

		/// <summary>
		/// Collects the summary objects of every Read call in call order; only FreeMem empties it.
		/// </summary>
		public List<object> m_List_CivilObjs = new List<object>();

		/// <summary>
		/// Set to null when loading fails; All then finds no elements, so the readers return empty
		/// results instead of throwing.
		/// </summary>
		private XmlDocument m_doc;
		/// <summary>
		/// Filled in the constructor; when a name repeats, the first CgPoint that has text
		/// coordinates keeps it.
		/// </summary>
		private Dictionary<string, double[]> m_cgCoords;	// CgPoint name -> N E Z, for pntRef
		/// <summary>
		/// Set by ReadPointsLandXML; while it is null, ReadPointsHeXML returns null.
		/// </summary>
		private Dictionary<string, object[]> m_cgByKey;	// the unique CgPoints of ReadPointsLandXML
		/// <summary>
		/// The group names found by ReadPointsLandXML; ReadPointsHeXML adds one HeXML_PointGroup
		/// per entry.
		/// </summary>
		private List<string> m_pointGroups;

		#endregion

		public HeXMLReader(string fileName)
		{
			try
			{
				m_doc = new XmlDocument();
				m_doc.Load(fileName);
				m_cgCoords = new Dictionary<string, double[]>();
				// Only CgPoints with text coordinates are cached, so a CgPoint that holds just a
				// pntRef never enters the cache that Coords falls back to.
				foreach (XmlElement cg in All("CgPoint"))
				{
					// The key is the name attribute, else oID; a CgPoint with neither yields null
					// and is skipped.
					string key = Name(cg, Attr(cg, "oID"));
					if (key != null && cg.InnerText.Trim().Length > 0 && !m_cgCoords.ContainsKey(key))
					{
						// NaN marks a missing height for 2D points, which ReadPointsLandXML passes
						// on unchanged.
						m_cgCoords.Add(key, Coords(cg, double.NaN));
					}
				}
			}
			catch (Exception ex)
			{
				// The reader stays usable after a failed load but sees an empty document.
				m_doc = null;
				Fail(ex);
			}
		}

		#region helpers

		/// <summary>
		/// Shows the message with an error icon; every reader that catches returns null right after
		/// it.
		/// </summary>
		private static void Fail(Exception ex)
		{
			MessageBox.Show(ex.Message, "Alrinor Import", MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}

		/// <summary>
		/// The "*" namespace matches the local name in any namespace, so prefixed and
		/// default-namespace elements are both found, from any depth and in document order.
		/// </summary>
		private List<XmlElement> All(string name)
		{
			List<XmlElement> list = new List<XmlElement>();
			if (m_doc != null)
			{
				foreach (XmlElement el in m_doc.GetElementsByTagName(name, "*"))
				{
					list.Add(el);
				}
			}
			return list;
		}

		/// <summary>
		/// Only direct element children count; a null name takes every element child, which is how
		/// CoordGeom segments of any kind are walked.
		/// </summary>
		private static List<XmlElement> Kids(XmlNode node, string name)
		{
			List<XmlElement> list = new List<XmlElement>();
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child is XmlElement && (name == null || child.LocalName == name))
				{
					list.Add((XmlElement)child);
				}
			}
			return list;
		}

		/// <summary>
		/// Searches all descendants, not only direct children, and returns null when none match.
		/// </summary>
		private static XmlElement First(XmlElement node, string name)
		{
			XmlNodeList list = node.GetElementsByTagName(name, "*");
			return list.Count > 0 ? (XmlElement)list[0] : null;
		}

		/// <summary>
		/// A null node or a missing attribute gives null, so calls can chain on a First result that
		/// found nothing.
		/// </summary>
		private static string Attr(XmlNode node, string name)
		{
			XmlAttribute attr = node == null || node.Attributes == null ? null : node.Attributes[name];
			return attr == null ? null : attr.Value;
		}

		/// <summary>
		/// An empty name attribute counts as missing.
		/// </summary>
		private static string Name(XmlNode node, string fallback)
		{
			string name = Attr(node, "name");
			return string.IsNullOrEmpty(name) ? fallback : name;
		}

		/// <summary>
		/// A comma is turned into a dot, so "12,5" and "12.5" both parse as 12.5; text that is not
		/// a number throws, and the calling reader catches it.
		/// </summary>
		private static double Num(string s)
		{
			return double.Parse(s.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Splits on runs of spaces, tabs and line breaks, e.g. "1 2\n 3" gives 1, 2, 3.
		/// </summary>
		private static List<double> Nums(string text)
		{
			List<double> list = new List<double>();
			foreach (string s in text.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
			{
				list.Add(Num(s));
			}
			return list;
		}

		/// N E Z of a CgPoint, Start, End, Center or P (text or pntRef)
		private double[] Coords(XmlElement el, double noZ)
		{
			// A missing element gives {0, 0, 0}.
			if (el == null)
			{
				return new double[3];
			}
			List<double> v = Nums(el.InnerText);
			string pntRef = Attr(el, "pntRef");
			// Text with fewer than two numbers falls back to the cached CgPoint named by pntRef;
			// the cached array itself is returned, so writing into the result changes the cache.
			if (v.Count < 2 && pntRef != null && m_cgCoords != null && m_cgCoords.ContainsKey(pntRef))
			{
				return m_cgCoords[pntRef];
			}
			// A 2D value takes noZ as its height: the constructor and ReadPointsLandXML pass NaN,
			// the geometry readers pass 0.
			return new double[] { v[0], v[1], v.Count > 2 ? v[2] : noZ };
		}

		/// PntList3D or PntList2D of a Breakline, Boundary or IrregularLine
		private static List<Point3D> PntList(XmlElement el)
		{
			List<Point3D> list = new List<Point3D>();
			// A PntList3D is preferred; only without one is a PntList2D read, with z set to 0.
			XmlElement pnts = First(el, "PntList3D");
			int dim = 3;
			if (pnts == null)
			{
				pnts = First(el, "PntList2D");
				dim = 2;
			}
			if (pnts != null)
			{
				List<double> v = Nums(pnts.InnerText);
				// Steps by dim and drops an incomplete last tuple, e.g. 7 numbers in 3D give two
				// points.
				for (int i = 0; i + dim <= v.Count; i += dim)
				{
					Point3D pt = new Point3D();
					pt.x = v[i];
					pt.y = v[i + 1];
					pt.z = dim == 3 ? v[i + 2] : 0;
					list.Add(pt);
				}
			}
			return list;
		}

		/// radius (positive), length and rot of a Curve; derived from Start/Center/End where the file lacks them
		private static void Arc(XmlElement seg, double[] a, double[] b, double[] c, out double radius, out double length, out string rot)
		{
			// A Line returns radius 0, length 0 and its rot attribute, or "" without one.
			rot = Attr(seg, "rot") ?? "";
			radius = 0;
			length = 0;
			if (seg.LocalName != "Curve")
			{
				return;
			}
			string r = Attr(seg, "radius");
			string l = Attr(seg, "length");
			// Without a radius attribute, the radius is the distance from start to center, e.g.
			// start (3, 4) and center (0, 0) give 5.
			radius = string.IsNullOrEmpty(r) ? Math.Sqrt(Math.Pow(a[0] - c[0], 2) + Math.Pow(a[1] - c[1], 2)) : Math.Abs(Num(r));
			if (!string.IsNullOrEmpty(l))
			{
				length = Num(l);
			}
			else
			{
				// Angles are Atan2(dN, dE) around the center. The sweep is flipped for cw and
				// lifted into (0, 2π], so equal start and end give a full circle. Example: start
				// at angle 0, end at π/2 and r = 10 give 5π ≈ 15.71 for ccw; cw gives a 3π/2
				// sweep, ≈ 47.12.
				double delta = Math.Atan2(b[0] - c[0], b[1] - c[1]) - Math.Atan2(a[0] - c[0], a[1] - c[1]);
				if (rot.Equals("cw"))
				{
					delta = -delta;
				}
				while (delta <= 0)
				{
					delta += 2 * Math.PI;
				}
				length = radius * delta;
			}
		}

		/// <summary>
		/// An empty name becomes the fallback plus the next table number, e.g. "Parcel 3" after two
		/// tables; a clash appends _2, _3 and so on, e.g. a second "Lot" becomes "Lot_2".
		/// </summary>
		private static string UniqueName(DataSet dataSet, string name, string fallback)
		{
			if (string.IsNullOrEmpty(name))
			{
				name = fallback + " " + (dataSet.Tables.Count + 1);
			}
			string unique = name;
			for (int i = 2; dataSet.Tables.Contains(unique); i++)
			{
				unique = name + "_" + i;
			}
			return unique;
		}

		#endregion helpers

		#region read

		/// <summary>
		/// The total counts every CgPoint, every Parcel and PlanFeature that is a direct child, and
		/// every P and Breakline at any depth inside a Surface.
		/// </summary>
		public int ReadObjectCountLandXML()
		{
			int count = All("CgPoint").Count;
			foreach (XmlElement parcels in All("Parcels"))
			{
				count += Kids(parcels, "Parcel").Count;
			}
			foreach (XmlElement surfaces in All("Surfaces"))
			{
				foreach (XmlElement surface in Kids(surfaces, "Surface"))
				{
					count += surface.GetElementsByTagName("P", "*").Count + surface.GetElementsByTagName("Breakline", "*").Count;
				}
			}
			foreach (XmlElement features in All("PlanFeatures"))
			{
				count += Kids(features, "PlanFeature").Count;
			}
			return count;
		}

		public void ReadLandXMLHeader(out LandXML_Header head)
		{
			head = new LandXML_Header();
			// Takes the first element child of the first Units element, whatever its kind; with no
			// Units, every unit string stays "".
			XmlElement units = m_doc == null ? null : First(m_doc.DocumentElement, "Units");
			XmlElement unit = units == null || Kids(units, null).Count == 0 ? null : Kids(units, null)[0];
			head.Units_linearUnit = Attr(unit, "linearUnit") ?? "";
			head.Units_areaUnit = Attr(unit, "areaUnit") ?? "";
			head.Units_volumeUnit = Attr(unit, "volumeUnit") ?? "";
			head.Units_angularUnit = Attr(unit, "angularUnit") ?? "";
			head.Units_directionUnit = Attr(unit, "directionUnit") ?? "";
			head.Units_temperatureUnit = Attr(unit, "temperatureUnit") ?? "";
			head.Units_pressureUnit = Attr(unit, "pressureUnit") ?? "";
		}

		/// One entry per CgPoint: [0] name (oID where it has none), [1] oID, [2] N, [3] E, [4] Z (NaN if 2D), [5] group ("" = none), [6] code, [7] desc.
		/// Each point comes once at the front, in the order of ptNoName; a point in further groups follows at the end once per further group.
		public List<object[]> ReadPointsLandXML(out List<string> pointGroups, out List<string> ptNoName, out List<string> ptNoGrpNames)
		{
			pointGroups = new List<string>();
			ptNoName = new List<string>();
			ptNoGrpNames = new List<string>();
			List<object[]> list = new List<object[]>();
			List<object[]> more = new List<object[]>();
			// Maps each key to its first entry, so later CgPoints with the same key merge into it.
			Dictionary<string, object[]> byKey = new Dictionary<string, object[]>();
			try
			{
				foreach (XmlElement cg in All("CgPoint"))
				{
					// The key is the name, else pntRef, else oID, else "", so pntRef-only CgPoints
					// merge with the point they refer to.
					string key = Name(cg, Attr(cg, "pntRef") ?? Attr(cg, "oID") ?? "");
					// The group is the parent's name attribute; a parent without one gives "",
					// meaning no group.
					string group = Name(cg.ParentNode, "");
					double[] c;
					// Cached coordinates come first; otherwise a CgPoint with text parses its own,
					// and one without any gets NaN for N, E and Z.
					if (!m_cgCoords.TryGetValue(key, out c))
					{
						c = cg.InnerText.Trim().Length > 0 ? Coords(cg, double.NaN) : new double[] { double.NaN, double.NaN, double.NaN };
					}
					if (group.Length > 0 && !pointGroups.Contains(group))
					{
						pointGroups.Add(group);
					}
					object[] arr = new object[] { key, Attr(cg, "oID") ?? key, c[0], c[1], c[2], group, Attr(cg, "code"), Attr(cg, "desc") };
					object[] first;
					// The first CgPoint of a key sets the entry. A later one only fills in a
					// missing group, or adds an extra entry when its group is different and not
					// empty; a repeat in the same group is dropped.
					if (!byKey.TryGetValue(key, out first))
					{
						byKey.Add(key, arr);
						ptNoName.Add(key);
						list.Add(arr);
					}
					else if (((string)first[5]).Length == 0)
					{
						first[5] = group;
					}
					else if (group.Length > 0 && !group.Equals(first[5]))
					{
						more.Add(arr);
					}
				}
			}
			catch (Exception ex)
			{
				Fail(ex);
				return null;
			}
			// Only the front entries are checked, so ptNoGrpNames lists the points still without a
			// group after merging.
			foreach (object[] arr in list)
			{
				if (((string)arr[5]).Length == 0)
				{
					ptNoGrpNames.Add((string)arr[0]);
				}
			}
			// Kept for ReadPointsHeXML, which looks up each name of ptNoName here.
			m_cgByKey = byKey;
			m_pointGroups = pointGroups;
			// Extra group entries go after all unique ones, so the first ptNoName.Count entries
			// match ptNoName by index.
			list.AddRange(more);
			return list;
		}

		/// One entry per name of ptNoName, from the HexagonLandXML Point of that uniqueID (else from the CgPoint):
		/// [0] name, [1] e, [2] n, [3] hghthO (NaN if none), [4] code, [5] codeDesc, [6] codeGroup, [7] class, [8] image name, [9] image location
		public List<object[]> ReadPointsHeXML(List<string> ptNoName)
		{
			if (m_cgByKey == null)
			{
				return null;
			}
			List<object[]> list = new List<object[]>();
			try
			{
				// HexagonLandXML Points indexed by uniqueID; the first of a duplicated id wins.
				Dictionary<string, XmlElement> hexPts = new Dictionary<string, XmlElement>();
				foreach (XmlElement hexa in All("HexagonLandXML"))
				{
					foreach (XmlElement pt in Kids(hexa, "Point"))
					{
						string id = Attr(pt, "uniqueID");
						if (id != null && !hexPts.ContainsKey(id))
						{
							hexPts.Add(id, pt);
						}
					}
				}
				foreach (string key in ptNoName)
				{
					object[] cg = m_cgByKey[key];
					// Defaults come from the CgPoint; [1] takes cg[3] (E) and [2] takes cg[2] (N)
					// to follow the e, n order of the result.
					object[] arr = new object[] { key, cg[3], cg[2], cg[4], cg[6], cg[7], null, null, null, null };
					XmlElement hexPt;
					// A Point is matched by the CgPoint's name first, then by its oID.
					if (hexPts.TryGetValue(key, out hexPt) || hexPts.TryGetValue((string)cg[1], out hexPt))
					{
						XmlElement grid = First(hexPt, "Grid");
						if (grid != null)
						{
							// Each Grid attribute that is present overrides the CgPoint value on
							// its own.
							if (!string.IsNullOrEmpty(Attr(grid, "e"))) arr[1] = Num(Attr(grid, "e"));
							if (!string.IsNullOrEmpty(Attr(grid, "n"))) arr[2] = Num(Attr(grid, "n"));
							if (!string.IsNullOrEmpty(Attr(grid, "hghthO"))) arr[3] = Num(Attr(grid, "hghthO"));
						}
						XmlElement code = First(hexPt, "PointCode");
						// Code and description keep the CgPoint values when PointCode lacks them;
						// codeGroup, class and the image fields stay null without a match.
						arr[4] = Attr(code, "code") ?? arr[4];
						arr[5] = Attr(code, "codeDesc") ?? arr[5];
						arr[6] = Attr(code, "codeGroup");
						arr[7] = Attr(hexPt, "class");
						XmlElement image = First(hexPt, "DocFileRef");
						arr[8] = Attr(image, "name");
						arr[9] = Attr(image, "location");
					}
					list.Add(arr);

					HeXML_Point point = new HeXML_Point();
					point.Description_Name = key;
					point.UniqueID = key;
					point.Annotation1 = (string)cg[1];
					point.Coordinate_Local_Grid = new HeXML_Point_Coordinates_Grid();
					// These casts hold because arr[1..3] come either from the CgPoint doubles or
					// from Num.
					point.Coordinate_Local_Grid.e = (double)arr[1];
					point.Coordinate_Local_Grid.n = (double)arr[2];
					point.Coordinate_Local_Grid.hghthO = (double)arr[3];
					point.PointCode = (string)arr[4];
					point.PointCodeDesc = (string)arr[5];
					point.PointCodeGroup = (string)arr[6] ?? "";
					m_List_CivilObjs.Add(point);
				}
			}
			catch (Exception ex)
			{
				Fail(ex);
				return null;
			}
			// Groups are added after every point, and only when no exception occurred.
			foreach (string group in m_pointGroups)
			{
				HeXML_PointGroup pointGroup = new HeXML_PointGroup();
				pointGroup.Description_Name = group;
				m_List_CivilObjs.Add(pointGroup);
			}
			return list;
		}

		/// A DataSet per Parcels (named for its site), a table per Parcel, a row per Line / Curve of its CoordGeom:
		/// type, start y (N), start x (E), start z, end y, end x, end z, cY (N), cX (E), length, radius, rot
		public List<DataSet> ReadParcelsLandXML()
		{
			List<DataSet> list = new List<DataSet>();
			try
			{
				foreach (XmlElement parcels in All("Parcels"))
				{
					// The DataSet takes the Parcels name, else "Site n", where n is one more than
					// the DataSets already read.
					DataSet dataSet = new DataSet(Name(parcels, "Site " + (list.Count + 1)));
					foreach (XmlElement parcel in Kids(parcels, "Parcel"))
					{
						DataTable table = new DataTable(UniqueName(dataSet, Attr(parcel, "name"), "Parcel"));
						table.Columns.Add("type", typeof(string));
						foreach (string col in new string[] { "start y", "start x", "start z", "end y", "end x", "end z", "cY", "cX", "length", "radius" })
						{
							table.Columns.Add(col, typeof(double));
						}
						table.Columns.Add("rot", typeof(string));
						foreach (XmlElement geom in Kids(parcel, "CoordGeom"))
						{
							foreach (XmlElement seg in Kids(geom, null))
							{
								if (seg.LocalName == "Line" || seg.LocalName == "Curve")
								{
									// A missing Start, End or Center reads as zeros, and a 2D
									// value gets height 0; a Line keeps a zero center.
									double[] a = Coords(First(seg, "Start"), 0);
									double[] b = Coords(First(seg, "End"), 0);
									double[] c = Coords(First(seg, "Center"), 0);
									double radius, length;
									string rot;
									Arc(seg, a, b, c, out radius, out length, out rot);
									// The values follow the column order: type, start, end,
									// center, length, radius, rot.
									table.Rows.Add(seg.LocalName, a[0], a[1], a[2], b[0], b[1], b[2], c[0], c[1], length, radius, rot);
								}
							}
						}
						// A parcel without Line or Curve segments gets neither a table nor a
						// HeXML_Area.
						if (table.Rows.Count > 0)
						{
							dataSet.Tables.Add(table);
							HeXML_Area area = new HeXML_Area();
							area.Description_Name = table.TableName;
							m_List_CivilObjs.Add(area);
						}
					}
					// The DataSet is kept even when none of its parcels had segments.
					list.Add(dataSet);
				}
			}
			catch (Exception ex)
			{
				Fail(ex);
				return null;
			}
			return list;
		}

		/// surfs: the Surface names in file order; pts: its P by id; breakLines[i]: a Hashtable per Breakline, [1] its desc, [2..] Point3D;
		/// bound: a table per Boundary named "<surface> <k>", one row: Typ ("outer", "hide" for void, ...), Boundary (Hashtable [1..] Point3D);
		/// returns a DataSet with a table of Faces (f1 f2 f3) per surface, the same tables as tin[name]
		public DataSet ReadSurfacesLandXML(out List<string> surfs, out List<Dictionary<int, Point3D>> pts, out Hashtable tin, out DataSet bound, out List<Hashtable>[] breakLines, out List<string> boundTyp)
		{
			DataSet dataSet = new DataSet("Surfaces");
			surfs = new List<string>();
			pts = new List<Dictionary<int, Point3D>>();
			tin = new Hashtable();
			bound = new DataSet("Boundaries");
			boundTyp = new List<string>();
			List<XmlElement> surfaces = new List<XmlElement>();
			foreach (XmlElement surfs1 in All("Surfaces"))
			{
				surfaces.AddRange(Kids(surfs1, "Surface"));
			}
			// Sized before the try, so the slots of surfaces not reached before an exception stay
			// null.
			breakLines = new List<Hashtable>[surfaces.Count];
			try
			{
				for (int i = 0; i < surfaces.Count; i++)
				{
					XmlElement surface = surfaces[i];
					string name = UniqueName(dataSet, Attr(surface, "name"), "Surface");
					surfs.Add(name);
					DataTable faces = dataSet.Tables.Add(name);
					faces.Columns.Add("f1", typeof(int));
					faces.Columns.Add("f2", typeof(int));
					faces.Columns.Add("f3", typeof(int));
					// tin maps each surface name to the same DataTable object that dataSet holds.
					tin[name] = faces;

					Dictionary<int, Point3D> points = new Dictionary<int, Point3D>();
					foreach (XmlElement p in surface.GetElementsByTagName("P", "*"))
					{
						int id;
						// A P without a numeric id gets the current count plus one; a repeated id
						// overwrites the earlier point.
						if (!int.TryParse(Attr(p, "id"), out id))
						{
							id = points.Count + 1;
						}
						double[] c = Coords(p, 0);
						Point3D pt = new Point3D();
						pt.x = c[0];
						pt.y = c[1];
						pt.z = c[2];
						points[id] = pt;
					}
					pts.Add(points);
					foreach (XmlElement f in surface.GetElementsByTagName("F", "*"))
					{
						// Each face takes the first three numbers cast to int; an F with fewer
						// numbers throws, and the reader returns null.
						List<double> v = Nums(f.InnerText);
						faces.Rows.Add((int)v[0], (int)v[1], (int)v[2]);
					}

					breakLines[i] = new List<Hashtable>();
					foreach (XmlElement brk in surface.GetElementsByTagName("Breakline", "*"))
					{
						Hashtable hash = new Hashtable();
						// Slot 1 holds the desc, else the name; points follow from slot 2, since
						// hash.Count + 1 then starts at 2.
						hash[1] = Attr(brk, "desc") ?? Name(brk, "");
						foreach (Point3D pt in PntList(brk))
						{
							hash[hash.Count + 1] = pt;
						}
						breakLines[i].Add(hash);
					}

					int k = 0;
					foreach (XmlElement bnd in surface.GetElementsByTagName("Boundary", "*"))
					{
						Hashtable hash = new Hashtable();
						// Unlike breaklines, boundary points start at slot 1.
						foreach (Point3D pt in PntList(bnd))
						{
							hash[hash.Count + 1] = pt;
						}
						// A missing bndType counts as "outer", and "void" is renamed "hide".
						string typ = Attr(bnd, "bndType") ?? "outer";
						if (typ.Equals("void"))
						{
							typ = "hide";
						}
						// Parentheses are stripped and a per-surface counter is appended, e.g. the
						// first boundary of "Ground (A)" becomes "Ground A 0".
						DataTable table = bound.Tables.Add(name.Replace("(", "").Replace(")", "") + " " + k++);
						table.Columns.Add("Typ", typeof(string));
						table.Columns.Add("Boundary", typeof(object));
						table.Rows.Add(typ, hash);
						boundTyp.Add(typ);
					}
					HeXML_Surface surf = new HeXML_Surface();
					surf.Description_Name = name;
					m_List_CivilObjs.Add(surf);
				}
			}
			catch (Exception ex)
			{
				Fail(ex);
				return null;
			}
			return dataSet;
		}

		/// A DataSet per PlanFeatures, a table per PlanFeature, a row per Line / Curve / IrregularLine of its CoordGeom:
		/// Typ, start x (N), start y (E), start z, end x, end y, end z, center x (N), center y (E), rot, radius, length, List3D (List<double> N E Z ...)
		public List<DataSet> ReadPlanFeaturesLandXML()
		{
			List<DataSet> list = new List<DataSet>();
			try
			{
				foreach (XmlElement features in All("PlanFeatures"))
				{
					// The DataSet takes the PlanFeatures name, else "PlanFeatures".
					DataSet dataSet = new DataSet(Name(features, "PlanFeatures"));
					foreach (XmlElement feature in Kids(features, "PlanFeature"))
					{
						DataTable table = dataSet.Tables.Add(UniqueName(dataSet, Attr(feature, "name"), "Line"));
						table.Columns.Add("Typ", typeof(string));
						foreach (string col in new string[] { "start x", "start y", "start z", "end x", "end y", "end z", "center x", "center y" })
						{
							table.Columns.Add(col, typeof(double));
						}
						table.Columns.Add("rot", typeof(string));
						table.Columns.Add("radius", typeof(double));
						table.Columns.Add("length", typeof(double));
						table.Columns.Add("List3D", typeof(object));
						foreach (XmlElement geom in Kids(feature, "CoordGeom"))
						{
							foreach (XmlElement seg in Kids(geom, null))
							{
								if (seg.LocalName != "Line" && seg.LocalName != "Curve" && seg.LocalName != "IrregularLine")
								{
									continue;
								}
								List<double> list3D = null;
								// An IrregularLine's vertices are flattened into N E Z triples.
								if (seg.LocalName == "IrregularLine")
								{
									list3D = new List<double>();
									foreach (Point3D pt in PntList(seg))
									{
										list3D.AddRange(new double[] { pt.x, pt.y, pt.z });
									}
								}
								XmlElement start = First(seg, "Start");
								XmlElement end = First(seg, "End");
								// Start and End elements take precedence; an IrregularLine without
								// them uses its first and last vertex, e.g. six values give a =
								// values 0..2 and b = values 3..5.
								double[] a = start != null || list3D == null || list3D.Count == 0 ? Coords(start, 0) : list3D.GetRange(0, 3).ToArray();
								double[] b = end != null || list3D == null || list3D.Count == 0 ? Coords(end, 0) : list3D.GetRange(list3D.Count - 3, 3).ToArray();
								double[] c = Coords(First(seg, "Center"), 0);
								// An IrregularLine without vertices gets its start and end as its
								// list, so List3D is not empty for that type.
								if (list3D != null && list3D.Count == 0)
								{
									list3D.AddRange(a);
									list3D.AddRange(b);
								}
								double radius, length;
								string rot;
								Arc(seg, a, b, c, out radius, out length, out rot);
								// Unlike the parcel rows, rot comes before radius and length here.
								table.Rows.Add(seg.LocalName, a[0], a[1], a[2], b[0], b[1], b[2], c[0], c[1], rot, radius, length, list3D);
							}
						}
						// Each PlanFeature adds a HeXML_Line, even when no segment produced a row.
						HeXML_Line line = new HeXML_Line();
						line.Description_Name = table.TableName;
						m_List_CivilObjs.Add(line);
					}
					list.Add(dataSet);
				}
			}
			catch (Exception ex)
			{
				Fail(ex);
				return null;
			}
			return list;
		}

		#endregion read

		/// <summary>
		/// Afterwards the readers see no document, and ReadPointsHeXML returns null until
		/// ReadPointsLandXML runs again.
		/// </summary>
		public void FreeMem()
		{
			m_List_CivilObjs.Clear();
			m_doc = null;
			m_cgCoords = null;
			m_cgByKey = null;
			m_pointGroups = null;
		}
	}
}
