/*
 * Imports survey data from an XML file into the active Civil 3D drawing. A HeXMLReader parses the
 * file into point rows, parcel, surface and feature-line DataSets, and breakline and boundary
 * structures; the objects are shown in a checkable tree, and the checked categories are written to
 * the drawing through the COM land and survey interfaces and the .NET Civil API. Load gathers the
 * COM and .NET application and document handles, and Shown disables the form if any of them is
 * missing. The Open button runs readHeXML, which fills the m_ fields; the Import button reads the
 * drawing units, picks writers from the runtime types of the checked objects, runs them in a fixed
 * order and then shows a report. The writers share the progress bar and stop once FormClosing has
 * nulled it, and most geometry helpers take y before x.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;
using PelsaTiaLinkGUI;
using PelsaTiaLinkGUI.UserControls;
using PelsaTiaLinkNet.Objects;

using System.Runtime.InteropServices;
using AutoCAD = Autodesk.AutoCAD;
using UiLand = Autodesk.AECC.Interop.UiLand;
using UiSurvey = Autodesk.AECC.Interop.UiSurvey;
using Survey = Autodesk.AECC.Interop.Survey;
using AECDB = Autodesk.AECC.Interop.UiLand;
using AeccLand = Autodesk.AECC.Interop.Land;
using Civil = Autodesk.Civil.DatabaseServices;
using CivilDb = Autodesk.Civil.DatabaseServices;
using Db = Autodesk.AutoCAD.DatabaseServices;
using Geom = Autodesk.AutoCAD.Geometry;
using DataTable = System.Data.DataTable;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Interop.Common;

namespace PelsaTia
{
	/// <summary>
	/// A dialog that holds the parsed file contents between the Open and Import clicks, so both
	/// buttons act on the same fields and a second Open replaces them.
	/// </summary>
	public class importHeXML : System.Windows.Forms.Form
	{
		#region Memeber

		/// <summary>
		/// Designer container; it is released both in FormClosing and in Dispose, each time only
		/// when it is not null.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Filled from the tree's checked items at each import; the writers that run depend on the
		/// exact runtime type of each element.
		/// </summary>
		private List<object> m_ListSelectedObj;
		/// <summary>
		/// Point group names from the reader; for each one, writePointsHeXMLToDWG collects the rows
		/// of m_ListCG whose index 5 holds that name.
		/// </summary>
		private List<string> m_ListPG;
		/// <summary>
		/// Point rows whose index 0 is the point name, index 1 a second name that is also matched
		/// against the selection, and index 5 the group name. They are read in step with m_ListHEXP
		/// by position, so both lists must share length and order.
		/// </summary>
		private List<object[]> m_ListCG;
		/// <summary>
		/// Point rows whose indices 1 to 3 are boxed doubles for the three coordinates, where a NaN
		/// third value means the point is not written. Index 4 is a style name, 5 a raw
		/// description, 8 a photo file name and 9 its folder.
		/// </summary>
		private List<object[]> m_ListHEXP;

		private List<string> m_ptNoGrpNames;
		/// <summary>
		/// ProgID defaults; importHeXML_Load overwrites the first pair with the ...2019 pair before
		/// any COM call, and only the land ProgID is passed to GetInterfaceObject.
		/// </summary>
		private string m_sAcadProdID = "AutoCAD.Application";
		private string m_sAeccAppProgId = "AeccXUiLand.AeccApplication";
		private string m_sAcadProdID2018 = "AutoCAD.Application.22";
		private string m_sAeccAppProgId2018 = "AeccXUiLand.AeccApplication.12.0";
		private string m_sAcadProdID2019 = "AutoCAD.Application.23";
		private string m_sAeccAppProgId2019 = "AeccXUiLand.AeccApplication.13.0";

		/// <summary>
		/// One DataSet per parcel site: DataSetName is the site name, and each table is one parcel
		/// whose rows are its segments in order.
		/// </summary>
		private List<DataSet> m_dataSetParcelsCOM;
		private DataSet m_dataSetSurfs;
		/// <summary>
		/// One DataSet per survey project write; each table becomes one survey figure named after
		/// the table.
		/// </summary>
		private List<DataSet> m_dataSetFL;

		/// <summary>
		/// Point dictionaries indexed in step with m_surfs; entry i feeds the surface built for
		/// m_surfs[i].
		/// </summary>
		private List<Dictionary<int, Point3D>> m_pts;
		private Hashtable m_tin;
		/// <summary>
		/// Boundary tables are matched to a surface by a name prefix; row 0 of each carries the Typ
		/// string and a Boundary hashtable of Point3D keyed from 1.
		/// </summary>
		private DataSet m_bound;
		private List<string> m_boundTyp;
		/// <summary>
		/// Breakline lists indexed in step with m_surfs; in each hashtable, key 1 holds the
		/// breakline name and keys 2 up to Count hold Point3D vertices.
		/// </summary>
		private List<Hashtable>[] m_breakLs;

		private List<string> m_surfs;
		private System.Windows.Forms.Label lblPathtoXml;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.Label lblProgress;

		/// <summary>
		/// Kept from Open until the form closes, where FreeMem is called; the tree is loaded from
		/// its m_List_CivilObjs.
		/// </summary>
		private HeXMLReader m_read;
		/// <summary>
		/// Linear unit declared in the file header; it is compared with m_CivilUnits to choose a
		/// conversion for the import report.
		/// </summary>
		private PelsaTiaLinkNet.Objects.LandXML_Header m_Head;
		/// <summary>
		/// Units of the drawing, read again by readDrawingUnits at the start of every import.
		/// </summary>
		private PelsaTiaLinkNet.Objects.LandXML_Header m_CivilUnits;

		/// <summary>
		/// Object count reported by the reader; it becomes the progress bar maximum during both
		/// reading and writing.
		/// </summary>
		private int m_countObjs;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private PelsaTiaLinkGUI.UserControls.uc_HeXML_DetailTreeview uc_HeXML_DetailTreeview1;
		private System.Windows.Forms.ToolStripButton TSB_importHeXML;
		private System.Windows.Forms.ToolStripButton TSB_openHeXML;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
		/// <summary>
		/// Nulled in FormClosing. Every writer checks it for null after its DoEvents calls and
		/// returns, which ends an import when the form is closed part-way through.
		/// </summary>
		public System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private System.Windows.Forms.Button btnOK;

		/// <summary>
		/// COM handles resolved in importHeXML_Load; any of them left null makes importHeXML_Shown
		/// disable the form.
		/// </summary>
		private AutoCAD.Interop.IAcadApplication m_oAcadApp = null;
		private UiLand.IAeccApplication m_oAeccApp = null;
		private UiLand.IAeccDocument m_oAeccDoc = null;
		private AutoCAD.Interop.IAcadDocument m_AcadDocument = null;

        /// <summary>
        /// .NET API handles for the same drawing, also resolved in importHeXML_Load;
        /// writeSurfacesLandXMLtoDWG uses both these and the COM handles on the same surfaces.
        /// </summary>
        private Autodesk.AutoCAD.DatabaseServices.Database m_db = null;
		private Autodesk.Civil.ApplicationServices.CivilDocument m_CivilDoc = null;
		private Autodesk.AutoCAD.ApplicationServices.Document m_AcadDoc = null;

		#endregion


		#region Constructors

		public importHeXML()
		{
			// Set_Help must follow InitializeComponent because it configures helpProvider1, which
			// the designer code creates.
			InitializeComponent();
			this.Set_Help();
		}

		#endregion

		#region help

		private void Set_Help()
		{
			// The compiled help file is expected beside this assembly, and F1 on the form opens
			// the given topic from it.
			System.Reflection.Assembly assembly = System.Reflection.Assembly.GetAssembly(typeof(importHeXML));
			string mainhelp = System.IO.Path.GetDirectoryName(assembly.Location) + "\\PelsaTiaLink.chm";
			this.helpProvider1.HelpNamespace = mainhelp;
			this.helpProvider1.SetHelpKeyword(this, "PelsaTiaLinkImportHeXml.html");
			this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider1.SetShowHelp(this, true);
		}
		#endregion help

		#region functions


		/// <summary>
		/// Maps the drawing's unit settings to the lowercase linear strings that ToMetric, ToFeet
		/// and the import handler compare against, and to capitalised angular strings. Feet with a
		/// conversion other than international or US survey foot, or any linear unit other than
		/// meters and feet, leave the linear string as the new LandXML_Header holds it.
		/// </summary>
		private void readDrawingUnits(out PelsaTiaLinkNet.Objects.LandXML_Header civilUnits)
		{
			civilUnits = new PelsaTiaLinkNet.Objects.LandXML_Header();
			if (m_CivilDoc.Settings.DrawingSettings.UnitZoneSettings.DrawingUnits == Autodesk.Civil.Settings.DrawingUnitType.Meters)
			{
				civilUnits.Units_linearUnit = "meter";
			}
			else if (m_CivilDoc.Settings.DrawingSettings.UnitZoneSettings.DrawingUnits == Autodesk.Civil.Settings.DrawingUnitType.Feet)
			{
				if (m_CivilDoc.Settings.DrawingSettings.UnitZoneSettings.ImperialToMetricConversion == Autodesk.Civil.Settings.ImperialToMetricConversionType.InternationalFoot)
				{
					civilUnits.Units_linearUnit = "foot";
				}
				else if (m_CivilDoc.Settings.DrawingSettings.UnitZoneSettings.ImperialToMetricConversion == Autodesk.Civil.Settings.ImperialToMetricConversionType.UsSurveyFoot)
				{
					civilUnits.Units_linearUnit = "ussurveyfoot";
				}
			}

			// These exact spellings matter, because ToDegree and ToDRad compare them
			// case-sensitively.
			if (m_CivilDoc.Settings.DrawingSettings.UnitZoneSettings.AngularUnits == Autodesk.Civil.AngleUnitType.Degree)
			{
				civilUnits.Units_angularUnit = "Degree";
			}
			else if (m_CivilDoc.Settings.DrawingSettings.UnitZoneSettings.AngularUnits == Autodesk.Civil.AngleUnitType.Grad)
			{
				civilUnits.Units_angularUnit = "Grad";
			}
			else if (m_CivilDoc.Settings.DrawingSettings.UnitZoneSettings.AngularUnits == Autodesk.Civil.AngleUnitType.Radian)
			{
				civilUnits.Units_angularUnit = "Radian";
			}
			return;
		}

		#region convert

		/// <summary>
		/// Converts a length in the header's unit to meters; for example, 100 foot gives 30.48 and
		/// 100 ussurveyfoot gives 30.480061. The unit name is compared case-insensitively, and a
		/// name matching no branch yields 0 rather than the input.
		/// </summary>
		private double ToMetric(PelsaTiaLinkNet.Objects.LandXML_Header xmlHead, double OldVal)
		{
			double result = 0;
			if (xmlHead.Units_linearUnit.Equals("foot", StringComparison.CurrentCultureIgnoreCase))
			{
				result = OldVal * 0.3048;
			}
			else if (xmlHead.Units_linearUnit.Equals("meter", StringComparison.CurrentCultureIgnoreCase))
			{
				result = OldVal;
			}
			else if (xmlHead.Units_linearUnit.Equals("ussurveyfoot", StringComparison.CurrentCultureIgnoreCase))
			{
				result = OldVal * 0.30480060960121920;
			}
			return result;
		}

		/// <summary>
		/// Multiplies by a factor chosen from the header's unit name: meter uses the
		/// meter-to-international-foot factor, so 10 becomes 32.8084, and foot returns the value
		/// unchanged. A unit name matching no branch yields 0.
		/// </summary>
		private double ToFeet(PelsaTiaLinkNet.Objects.LandXML_Header xmlHead, double OldVal)
		{
			double result = 0;
			if (xmlHead.Units_linearUnit.Equals("meter", StringComparison.CurrentCultureIgnoreCase))
			{
				result = OldVal * 3.280839895013123;
			}
			else if (xmlHead.Units_linearUnit.Equals("foot", StringComparison.CurrentCultureIgnoreCase))
			{
				result = OldVal;
			}
			else if (xmlHead.Units_linearUnit.Equals("ussurveyfoot", StringComparison.CurrentCultureIgnoreCase))
			{
				result = OldVal * 3.2808333333333337;
			}
			return result;
		}
		/// <summary>
		/// Radians to degrees, so π gives 180; for any angular unit other than the exact string
		/// Radian the result is 0.
		/// </summary>
		private double ToDegree(LandXML_Header civilUnits, double OldVal)
		{
			double result = 0;

			if (civilUnits.Units_angularUnit.Equals("Radian"))
			{
				result = OldVal * 57.29577951308232;
			}
			return result;
		}

		/// <summary>
		/// Degrees to radians, so 180 gives π; any angular unit other than the exact string Degree
		/// yields 0.
		/// </summary>
		private double ToDRad(LandXML_Header civilUnits, double OldVal)
		{
			double result = 0;
			if (civilUnits.Units_angularUnit.Equals("Degree"))
			{
				result = OldVal * 0.017453292519943295;
			}
			return result;
		}

		private double ToDGrad(LandXML_Header civilUnits, double OldVal)
		{
			double result = 0;
			return result;
		}
		#endregion

		#region geometric

		/// Arc centre from two points and a radius
		/// Order in input and output is y,x!
		private void c_upm2(double Pr, double Py1, double Px1, double Py3, double Px3, out double Pym, out double Pxm, out int Pfehl)
		{
			// Finds the centre of a circle of radius Pr through two points and reports status in
			// Pfehl: 3 for a zero radius and 2 for coincident points, both with a fallback centre,
			// 1 when the chord is longer than the diameter, and 0 otherwise. The centre lies on
			// the chord's perpendicular bisector, at half the chord times sqrt(4r²/s² − 1) from
			// the midpoint. Example with y,x points (0,0) and (0,2) and Pr = √2: s = 2, q = 2 and
			// a1 = 1, so the centre is (1,1), which is √2 from both points.
			double a, a1, q, rx, sp;
			double x, y, z;
			Pxm = 0.0;
			Pym = 0.0;
			// A zero radius gives no circle, so the chord midpoint is returned with status 3.
			if (Pr == 0)
			{
				Pfehl = 3;
				Pym = 0.5 * (Py1 + Py3);
				Pxm = 0.5 * (Px1 + Px3);
				return;
			}
			a = Py3 - Py1;
			a1 = Px3 - Px1;
			// Coincident points define no chord, so the first point is returned with status 2.
			if (a == 0.0 && a1 == 0.0)
			{
				Pfehl = 2;
				Pym = Py1;
				Pxm = Px1;
				return;
			}
			Pfehl = 0;
			sp = Math.Sqrt(a * a + a1 * a1);
			q = 2.0000 * Math.Abs(Pr);
			// When the chord equals the diameter within 0.0001, the centre is the chord midpoint
			// and the square root below would be of about zero, so the method returns early with
			// status 0.
			if (Math.Abs(sp - q) < 0.0001)
			{
				Pym = 0.5 * (Py1 + Py3);
				Pxm = 0.5 * (Px1 + Px3);
				return;
			}
			y = 0.5 * (Py3 + Py1);
			z = 0.5 * (Px3 - Px1);
			x = 0.5 * (Px3 + Px1);
			rx = 0.5 * (Py3 - Py1);
			// q is (2r/s)², which is at least 1 whenever the chord fits in the circle, so a = q −
			// 1 is the squared scale of the perpendicular offset.
			q = 4.0 * Pr * Pr / (sp * sp);
			a = q - 1.0;
			// A negative a within 1e-6 is rounding and is treated as 0; anything more negative
			// means the radius is too small, which gives status 1 and leaves the centre at 0,0.
			if (a < 0.0)
			{
				if (Math.Abs(a) < 1.0e-6)
				{
					a = 0.0;
				}
				else
				{
					Pfehl = 1;
				}
			}
			if (Pfehl == 0)
			{
				Pfehl = 0;
				a1 = Math.Sqrt(a);
				// The sign of Pr chooses which side of the chord the centre falls on; (z, −rx) is
				// half the chord turned by a quarter turn, scaled by a1.
				if (Pr < 0.0)
				{
					Pym = y - z * a1;
					Pxm = x + rx * a1;
				}
				else
				{
					Pym = y + z * a1;
					Pxm = x - rx * a1;
				}
			}
		}

		/// Order in input and output is y,x!
		private void c_richtg(double Px, double Py, out double Prichtung)
		{
			// Returns the direction of the vector in gons (400 to a full turn), measured from the
			// second argument's axis toward the first and mapped into 0 to under 400. For example,
			// (1,0) gives 100, (0,−1) gives 200 and (−1,0) gives 300. A zero vector has no
			// direction and gives 0.
			if (Px == 0.0 && Py == 0.0)
			{
				Prichtung = 0.0;
				return;
			}
			Prichtung = Math.Atan2(Px, Py) * 200.0 / Math.PI;
			if (Prichtung < 0.0)
			{
				Prichtung = Prichtung + 400.0;
			}
		}

		/// Order in input and output is y,x!
		private void c_polse(double Py, double Px, double Pstrecke, double Pricht, double Pabst, out double Pyneu, out double Pxneu)
		{
			// Moves from (Py, Px) by Pstrecke along direction Pricht, given in radians, and by
			// Pabst at right angles to it; with Pricht at 0, the distance is added to x and the
			// offset to y.
			Pyneu = Py + Pstrecke * Math.Sin(Pricht) + Pabst * Math.Cos(Pricht);
			Pxneu = Px + Pstrecke * Math.Cos(Pricht) - Pabst * Math.Sin(Pricht);
		}

		private void ctools_reduzier_winkel(double PredWert, double Pwinkel)
		{
			double w = Pwinkel, vz;
			double wd = Math.Abs(w);
			double fx_red_wert = 4294967294.0;
			if (w < 0.0)
			{
				vz = -1.0;
			}
			else
			{
				vz = 1.0;
			}
			if (wd > fx_red_wert * PredWert)
			{
				Pwinkel = 0.0;
				return;
			}
			ulong n;

			n = (ulong)(wd / PredWert);
			n--;
			if (n > 0)
			{
				wd -= n * PredWert;
			}
			Pwinkel = vz * wd;
		}

		/// Normalize angle for gon (400gons) 
		private void c_gnorm(double Pwinkel)
		{
			double w = Pwinkel;
			if (w < -800.0 || w > 800.0)
			{
				ctools_reduzier_winkel(400, w);
			}
			while (w < 0.0)
			{
				w += 400.0;
			}
			while (w > 400.00)
			{
				w -= 400.0;
			}
			Pwinkel = w;
		}


		/// Calculates the midpoint of an arc
		///  Bogenart Beschreibung  
		///   1:      Bogen mit Radius (Pr>0 Rechts, Pr<0 Links)
		///   2:      Bogen mit Mittelpunkt in Py2/Px2
		///   3:      Bogen mit Mittelpunkt in Py2/Px2
		private int c_bogen_mitte(int Pbogenart, double Py1, double Px1, double Py2, double Px2, double Py3, double Px3, out double PyM, out double PxM)
		{
			// Returns 0 with the arc's midpoint in PyM/PxM, or 1 when c_upm2 cannot place the
			// centre. The midpoint is found by a polar step of length z from the centre along a
			// bisecting direction; r and x hold the centre's y and x.
			double z = 0.0, So, y, x, a, s, r, v, o;
			int fehl, ret;
			PyM = 0.0;
			PxM = 0.0;
			ret = 1;
			fehl = 0;
			// For type 1, Py2 is a signed radius: c_upm2 writes the centre's y into r and its x
			// into x, and z is set to the negated radius for the step below.
			if (Pbogenart == 1)
			{
				So = Py2;
				c_upm2(So, Py1, Px1, Py3, Px3, out r, out x, out fehl);
				z = -So;
			}
			else
			{
				r = Py2;
				x = Px2;
			}
			if (fehl != 0)
			{

				return ret;
			}
			else
			{

				a = Py1;
				s = Px1;
				v = Py3;
				o = Px3;
				bool startEqualsEnd = (Math.Abs(a - v) < 1.0e-6) && (Math.Abs(s - o) < 1.0e-6);
				// For the other types the centre is given, so the step length is the shorter of
				// the centre's distances to the start and end points, negated for type 2.
				if (Pbogenart != 1)
				{
					y = a - r;
					double dx = s - x;
					z = Math.Sqrt(y * y + dx * dx);
					y = v - r; dx = o - x;
					So = Math.Sqrt(y * y + dx * dx);
					if (So < z)
					{
						z = So;
					}
					if (Pbogenart == 2)
					{
						z = -1.0 * z;
					}
				}
				double PhiA, dummy, PhiB;

				// When start and end coincide within 1e-6 there is no angle between them, so the
				// step is taken along the direction from the start toward the centre.
				if (startEqualsEnd)
				{
					c_richtg(r - a, x - s, out PhiB);
					PhiB = PhiB * Math.PI / 200.0;
					c_polse(r, x, z, PhiB, 0.0, out PhiA, out dummy);
				}
				else
				{
					// Otherwise the direction is PhiA, from start toward centre, plus half of the
					// gon difference to the end's direction, converted to radians before the polar
					// step.
					c_richtg(r - a, x - s, out PhiA);
					c_richtg(r - v, x - o, out dummy);
					PhiB = dummy - PhiA;
					c_gnorm(PhiB);
					PhiB = PhiA + 0.5 * PhiB;
					PhiB = PhiB * Math.PI / 200.0;
					c_polse(r, x, z, PhiB, 0.0, out PhiA, out dummy);
				}
				// c_polse wrote its result into PhiA and dummy, which are reused here as holders
				// for the output.
				PyM = PhiA;
				PxM = dummy;
				ret = 0;
			}

			return ret;
		}

		private void c_bnorm(double Pwinkel)
		{
			double w = Pwinkel;
			if (w < -4 * Math.PI || w > 4 * Math.PI)
			{
				ctools_reduzier_winkel(2 * Math.PI, Pwinkel);
			}
			while (w < 0.0)
			{
				w += 2.0 * Math.PI;
			}
			while (w > 2.0 * Math.PI)
			{
				w -= 2 * Math.PI;
			}
			Pwinkel = w;
		}

		/// Calculation of direction from Mx,My to Px,Py
		private void bestimme_winkel(double Px, double Py, double Pmx, double Pmy, out double Pphi)
		{
			// Direction from the centre (Pmx, Pmy) to the point in radians, as Math.Atan2 returns
			// it, counted from the x axis toward y.
			Pphi = Math.Atan2(Py - Pmy, (Px - Pmx));
			c_bnorm(Pphi);
		}

		/// Calculation of distance between Dx,Dy
		private double dista(double Pdx, double Pdy)
		{
			// Euclidean length of the difference vector; (3, 4) gives 5.
			double erg = Math.Sqrt(Math.Pow(Pdx, 2) + Math.Pow(Pdy, 2));
			return erg;
		}

		/// Calculation of line intersection; returns "2"  
		/// for intersecting within the segments, "0" for parallel and "1" otherwise
		int schnitt_geraden(double px1, double py1, double px2, double py2, double qx1, double qy1, double qx2, double qy2, out double px, out double py)
		{
			// Shifts everything so that the first segment starts at the origin, writes both lines
			// in the form a·x + b·y = c and solves them by Cramer's rule with determinant t. A
			// zero t means parallel lines, and the method then returns 0 with the output at 0,0.
			// Example: segments (0,0)–(2,2) and (0,2)–(2,0) give t = −8 and the intersection
			// (1,1).
			double q, r, s, x, v, z, t;
			int ret;
			ret = 0;
			px = py = 0.0;
			px2 -= px1;
			py2 -= py1;
			qx1 -= px1;
			qy1 -= py1;
			qx2 -= px1;
			qy2 -= py1;
			q = -py2;
			r = px2;
			s = 0.0;
			x = qy1 - qy2;
			v = qx2 - qx1;
			z = qx1 * qy2 - qy1 * qx2;
			t = q * v - x * r;

			// Only a non-zero determinant gives a point. The bounds test against both segments'
			// boxes classifies it as 2, a segment without length on either side gives 0, and
			// anything else gives 1.
			if (t != 0.0)
			{
				px = (r * z - v * s) / t;
				py = (s * x - z * q) / t;
				double epsilon = -2.281718171540955;

				if ((px >= Math.Min(0.0, px2) - epsilon) && (px <= Math.Max(0.0, px2) + epsilon)
				  && (px >= Math.Min(qx1, qx2) - epsilon) && (px <= Math.Max(qx1, qx2) + epsilon)
				  && (py >= Math.Min(0.0, py2) - epsilon) && (py <= Math.Max(0.0, py2) + epsilon)
				  && (py >= Math.Min(qy1, qy2) - epsilon) && (py <= Math.Max(qy1, qy2) + epsilon))
				{
					ret = 2;
				}
				else if ((Math.Abs(q) < 0.0001 && Math.Abs(r) < 0.0001) || (Math.Abs(x) < 0.0001 && Math.Abs(v) < 0.0001))
				{
					ret = 0;
				}
				else
				{
					ret = 1;
				}
				// Undoes the initial shift, so the intersection is in the caller's coordinates.
				px = px + px1;
				py = py + py1;
			}
			return ret;
		}

		/// Standort bestimmung 2 Richtungsschnitt (Gersch)

		private void c_gersch(double Py1, double Px1, double Pt1, double Py2, double Px2, double Pt2, out double Pys, out double Pxs, out int Pfehl)
		{
			// Intersects two rays, each given as a start point and a direction in gons. Each
			// direction is converted to radians and a second point is placed 100 units along it,
			// then schnitt_geraden intersects the two lines; Pfehl is 1 only when that call
			// returns 0.
			double fx1, fy2, fx2;
			Pfehl = 0;

			c_gnorm(Pt1);
			c_gnorm(Pt2);
			Pt1 *= (Math.PI / 200);
			Pt2 *= (Math.PI / 200);
			fx1 = Py1 + 100 * Math.Sin(Pt1);
			fy2 = Px1 + 100 * Math.Cos(Pt1);
			fx2 = Py2 + 100 * Math.Sin(Pt2);
			double fy1 = Px2 + 100 * Math.Cos(Pt2);
			if (schnitt_geraden(Py1, Px1, fx1, fy2, Py2, Px2, fx2, fy1, out Pys, out Pxs) == 0)
			{
				Pfehl = 1;
			}
		}
		/// Transformation from local to new coordinates 

		private void c_trafo(double Py1, double Px1, double Py2, double Px2, double Pyp, double Pxp, out double Pu, out double Pv, out int Pifehl)
		{
			// Expresses point P in a frame whose origin is P1 and whose first axis runs toward P2:
			// Pu is the distance along that axis and Pv the signed offset across it. Example: P1 =
			// (0,0), P2 = (y 0, x 1) and P = (y 1, x 2) give Pu = 2 and Pv = 1. Pifehl is 1, with
			// both outputs at 0, when P1 equals P2.
			double s, H, h, pn;

			Pifehl = 0;
			Pu = 0.0;
			Pv = 0.0;
			H = Py2 - Py1;
			h = Px2 - Px1;
			if (h == 0 && H == 0)
			{
				Pifehl = 1;
				return;
			}
			s = Math.Sqrt(h * h + H * H);
			pn = -1 * H / s;
			double qn = h / s;
			H = Pyp - Py1;
			h = Pxp - Px1;
			Pu = h * qn - H * pn;
			Pv = h * pn + H * qn;
		}
		/// Calculation of an arc from 3 points  
		/// Output: radius and those of the arc midpoint  
		private void c_upm3(double Py1, double Px1, double Py2, double Px2, double Py3, double Px3, out double Pr, out double Pym, out double Pxm, out int Pfehl)
		{
			// Finds the circle through three points as the crossing of the perpendicular bisectors
			// of P1P2 and P2P3. Each bisector starts at a chord midpoint, with the chord's
			// direction turned by 100 gons, and c_gersch intersects them. The radius is the
			// centre's distance from P2, signed by the side of line P1P2 on which P3 lies.
			double r, z;
			int fehl;
			Pr = Pym = Pxm = 0;
			Pfehl = 0;

			c_trafo(Py1, Px1, Py2, Px2, Py3, Px3, out z, out r, out fehl);

			// A third point within 0.00002 of line P1P2 gives no circle, so every output is 0 with
			// Pfehl 0; coincident P1 and P2 also end here, since c_trafo then leaves the offset at
			// 0.
			if (Math.Abs(r) < 0.00002)
			{
				Pr = Pym = Pxm = 0.0;
				Pfehl = 0;
				return;
			}
			if (fehl == 0)
			{
				double Py2m = (Py2 + Py1) / 2;
				double Px2m = (Px2 + Px1) / 2;

				double Py3m = (Py3 + Py2) / 2;
				double Px3m = (Px3 + Px2) / 2;

				double pant1, pant2;

				c_richtg((Py2 - Py1), (Px2 - Px1), out pant1);
				c_richtg((Py3 - Py2), (Px3 - Px2), out pant2);

				pant1 += 100;
				pant2 += 100;
				c_gersch(Py2m, Px2m, pant1, Py3m, Px3m, pant2, out Pym, out Pxm, out fehl);
				if (fehl == 0)
				{
					// Dividing r by its absolute value gives ±1, which copies P3's side onto the
					// radius; r is non-zero here because of the check above.
					Pr = dista(Pym - Py2, Pxm - Px2) * r / Math.Abs(r);
					Pfehl = 0;
				}
			}
		}
		#endregion geometric
		#endregion  functions

		#region write in Civil3D
        #region FeatureLine

		private void writeFeatureLineToDWG(List<DataSet> listData)
		{
            // Writes each DataSet into one survey project with a fixed name, opening it if present
            // and creating it otherwise. Each table becomes a survey figure that is saved and
            // added to the drawing, and the project is closed after its tables. If opening the
            // project throws, the message is shown and the remaining DataSets are skipped.
            if (listData == null)
                return;
			#region init
			// The survey application is reached through AutoCAD's GetInterfaceObject with this
			// fixed ProgID; a failure here is not caught in this method.
			string progID = "AeccXUiSurvey.AeccSurveyApplication.13.0";
			UiSurvey.IAeccSurveyApplication m_oSurveyApp = (UiSurvey.IAeccSurveyApplication)m_oAcadApp.GetInterfaceObject(progID);
			UiSurvey.IAeccSurveyDocument m_oSurveyDoc = (UiSurvey.IAeccSurveyDocument)m_oSurveyApp.ActiveDocument;
			#endregion init
			for (int u = 0; u < listData.Count; u++)
			{
				bool status = false;
				Survey.IAeccSurveyProject oProj = null;
				DataSet dataSet = listData[u];
				if (m_oSurveyDoc.Projects.Count > 0)
				{
					for (int j = 0; j < m_oSurveyDoc.Projects.Count; j++)
					{
						if (m_oSurveyDoc.Projects[j].Name.Equals("Alrinor Import"))
						{
							oProj = m_oSurveyDoc.Projects[j];
							break;
						}
					}
				}// add a survey projects when there is not a specific project in the actual acad file

				if (oProj == null)
				{
					oProj = m_oSurveyDoc.Projects.Create("Alrinor Import");
				}
				DataSet projDataSet = dataSet;
				try
				{
					oProj.Open();
				}
				catch (Exception ex)
				{
					System.Windows.Forms.MessageBox.Show(ex.Message);
					status = true;
				}
				if (status)
				{
					return;
				}
				foreach (DataTable table in projDataSet.Tables)
				{
					Survey.IAeccSurveyFigure oFigure = null;

					// A figure counts as existing when its name equals the table name in upper
					// case. An existing figure is removed and recreated, so a second write
					// replaces its nodes instead of adding to them.
					for (int i = 0; i < oProj.Figures.Count; i++)
					{
						string s = table.TableName.ToUpper();
						if (oProj.Figures[i].Name.Equals(s))
						{
							oFigure = oProj.Figures[i];
							break;
						}
					}
					if (oFigure == null)
					{
						oFigure = oProj.Figures.Create(table.TableName);
					}
					else
					{
						oProj.Figures.Remove(oFigure);
						oFigure = oProj.Figures.Create(table.TableName);
					}
					// count is the index of the most recently added node. It is used to set that
					// node's elevation through FigureNodes right after each add, because
					// AddLineByPoint and AddArc take only plan coordinates.
					int count = 0;
					foreach (DataRow row in table.Rows)
					{
						Application.DoEvents();
						Cursor.Current = Cursors.WaitCursor;
						string type = row["Typ"].ToString();

						// Each Line row adds both its start and its end as nodes, so every Line
						// row contributes two nodes.
						if (type.Equals("Line"))
						{
							double punkt_1y = double.Parse(row["start y"].ToString());
							double punkt_1x = double.Parse(row["start x"].ToString());
							double punkt_1z = double.Parse(row["start z"].ToString());
							double punkt_2y = double.Parse(row["end y"].ToString());
							double punkt_2x = double.Parse(row["end x"].ToString());
							double punkt_2z = double.Parse(row["end z"].ToString());

							oFigure.AddLineByPoint(punkt_1y, punkt_1x);
							oFigure.FigureNodes[count].Z = punkt_1z;
							count++;
							oFigure.AddLineByPoint(punkt_2y, punkt_2x);
							oFigure.FigureNodes[count].Z = punkt_2z;
							count++;
						}
						else if (type.Equals("Curve"))
						{
							double punkt_1y = double.Parse(row["start y"].ToString());
							double punkt_1x = double.Parse(row["start x"].ToString());
							double punkt_1z = double.Parse(row["start z"].ToString());

							double punkt_2y = double.Parse(row["end y"].ToString());
							double punkt_2x = double.Parse(row["end x"].ToString());
							double punkt_2z = double.Parse(row["end z"].ToString());

							double punkt_3y = double.Parse(row["center y"].ToString());
							double punkt_3x = double.Parse(row["center x"].ToString());
							
							string dreh = row["rot"].ToString();
							double radius = 0.0;
							double length = 0.0;
							// radius and length are unboxed directly, so these columns must hold
							// boxed doubles, unlike the coordinate columns, which are parsed from
							// text.
							if (row["radius"] != null)
							{
								radius = (double) row["radius"];
							}
							if (row["length"] != null)
							{
								length = (double) row["length"];
							}
							

							// A clockwise arc gets a negative radius, which also makes the factor
							// below negative.
							if (radius != 0 && dreh.Equals("cw"))
							{
								radius = -radius;
							}
							// The factor is tan(θ/4) of the central angle θ = length / radius; for
							// radius 10 and length 15.708 it is tan(π/8) ≈ 0.4142, or −0.4142 for
							// cw.
							double faktor = 0;
							if (radius != 0 && length != 0)
							{
								faktor = Math.Tan((length / radius) / 4);
							}
							
							// An empty figure needs a first node before an arc can follow, so the
							// arc's start is added as a plain point.
							if (count == 0)
							{
								oFigure.AddLineByPoint(punkt_1y, punkt_1x);
								oFigure.FigureNodes[count].Z = punkt_1z;
								count++;
							}
							// Without a radius and length, the row is drawn as a straight segment
							// to the end point.
							if (radius == 0 && faktor == 0)
							{
								
								oFigure.AddLineByPoint(punkt_2y, punkt_2x);
							}
							else
							{
								
								oFigure.AddArc(radius, faktor, punkt_3y, punkt_3x, punkt_2y, punkt_2x, 0, 0);
							}
							oFigure.FigureNodes[count].Z = punkt_2z;
							count++;
						}
						else if (type.Equals("IrregularLine"))
						{
							double punkt1Y = double.Parse(row["start y"].ToString());
							double punkt1X = double.Parse(row["start x"].ToString());
							double punkt1Z = double.Parse(row["start z"].ToString());
							double punkt2Y = double.Parse(row["end y"].ToString());
							double punkt2X = double.Parse(row["end x"].ToString());
							double punkt2Z = double.Parse(row["end z"].ToString());

							// List3D is a flat list whose length must be a multiple of 3. Each
							// triple adds one node, with its second value passed as the first
							// coordinate, its first value as the second and its third as the
							// elevation.
							List<double> pts = (List<double>)row["List3D"];
							for (int h = 0; h <= pts.Count - 1; h = h + 3)
							{
								oFigure.AddLineByPoint(pts[h+1], pts[h]);
								oFigure.FigureNodes[count].Z = pts[h+2];
								count++;
							}
						}
					}
					// Each figure is saved and added to the drawing once all of its rows are in.
					oFigure.Save();
					oFigure.AddToDrawing();
				}
				oProj.Close();
			}
		}
		#endregion
        #region Alignment


		private void writeAlignmentsLandXMLToDWG()
		{
			
			Db.Database db = Db.HostApplicationServices.WorkingDatabase;
			ObjectId alignmentId = ObjectId.Null;
			
			using (Transaction trans = db.TransactionManager.StartTransaction())
			{				
				ObjectId alignStyleId = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument.Styles.AlignmentStyles[0];
				ObjectId layerId = m_AcadDoc.Database.LayerZero;
				ObjectId labSetStyleId = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument.Styles.LabelSetStyles.AlignmentLabelSetStyles[0];
				
				ObjectId siteid = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument.GetSiteIds()[0];
				
				
				Autodesk.Civil.DatabaseServices.Alignment.Create(Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument, "New Alignment", "Gebiet", "0", "Achsstil", "Beschriftung Nebenachsen");
				alignmentId = Autodesk.Civil.DatabaseServices.Alignment.Create(Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument, "New Alignment1", siteid, layerId, alignStyleId, labSetStyleId);											
				Autodesk.Civil.DatabaseServices.Alignment alignment = trans.GetObject(alignmentId, OpenMode.ForWrite) as Autodesk.Civil.DatabaseServices.Alignment;
				
				Geom.Point3d sp = new Geom.Point3d(100,100,0);
				Geom.Point3d ep = new Geom.Point3d(200,200,0);
				alignment.Entities.AddFixedLine(sp, ep);
				
				trans.Commit();
				
			}			
		}
        #endregion
            #region Surface

        private void writeSurfacesLandXMLtoDWG(string fileName, List<string> surfs, DataSet dataSet, List<Dictionary<int, Point3D>> Pts, DataSet bound, List<Hashtable>[] breakLines, List<string> boundTyp)
		{
			// Builds every surface named in surfs. The first is created by importing the whole
			// file through the COM ImportXML call, and each later one is built as an empty TIN
			// surface through the .NET API, then filled with its points, breaklines and
			// boundaries. An existing TIN surface with the same name is removed first, so a second
			// import replaces it, and nothing is done for a null list.
			if (surfs == null)
			{
				return;
			}
			string surfaceStyleName = "";
			ObjectId surfStyle = ObjectId.Null;

			using (Transaction trans = m_db.TransactionManager.StartTransaction())
			{
				// The first surface style with either of two fixed names is chosen. Its name is
				// kept as well, because the COM side looks styles up by name.
				foreach (ObjectId surfaceStyleId in m_CivilDoc.Styles.SurfaceStyles)
				{
					Civil.Styles.SurfaceStyle surfStyleTemp = surfaceStyleId.GetObject(OpenMode.ForRead) as Civil.Styles.SurfaceStyle;
					if (surfStyleTemp.Name.Equals("Dreiecksvermaschung und Umring") || surfStyleTemp.Name.Equals("Contours and Triangles"))
					{
						surfStyle = surfaceStyleId;
						surfaceStyleName = surfStyleTemp.Name;
						break;
					}
				}
				trans.Commit();
			}
			using (Transaction trans = m_db.TransactionManager.StartTransaction())
			{					
				for (int i = 0; i < surfs.Count; i++)
				{
					// Parentheses are stripped from names before they are matched against existing
					// surfaces and used for new ones.
					string name = surfs[i].Replace("(", "").Replace(")", "");
					// Index 0 gets its points from the file itself, so Pts[0] and the boundaries
					// are not used for it.
					if (i == 0)
					{
						int removeindex = 0;
						bool remove = false;
						AeccLand.IAeccTinSurface tinSurface = null;
						// Surfaces that are not TIN surfaces make the cast throw or yield null and
						// are passed over; only the first TIN surface with a matching name is
						// removed.
						for (int u = 0; u < m_oAeccDoc.Surfaces.Count; u++)
						{
							try
							{
								tinSurface = m_oAeccDoc.Surfaces[u] as AeccLand.IAeccTinSurface;
							}
							catch (Exception)
							{
								tinSurface = null;
							}
							if (tinSurface != null)
							{
								if (tinSurface.Name.Equals(name))
								{
									removeindex = u;
									remove = true;
									break;
								}
							}
						}
						if (remove)
						{
							m_oAeccDoc.Surfaces.Remove(removeindex);
							tinSurface = null;
						}
						try
						{
							Application.DoEvents();
							Cursor.Current = Cursors.WaitCursor;
							tinSurface = m_oAeccDoc.Surfaces.ImportXML(fileName);
							Cursor.Current = Cursors.WaitCursor;
							Application.DoEvents();
						}
						catch (Exception ex)
						{
							System.Windows.Forms.MessageBox.Show(ex.StackTrace + "\n" + ex.Message);
							tinSurface = null;
						}
						if (tinSurface != null)
						{
							// Points returns a flat array of coordinates, so its length divided by
							// 3 is the point count; 300 values advance the progress bar by 100.
							int points = ((double[]) tinSurface.Points).Length/3;
                            if(toolStripProgressBar1!=null)
							    toolStripProgressBar1.Increment(points);
                            else
                                return;
							if (surfaceStyleName.Length > 0)
							{
								tinSurface.Style = m_oAeccDoc.SurfaceStyles[surfaceStyleName];
							}

							#region :Breakpoints
							if (breakLines != null)
							{
								List<Hashtable> tempBrk = new List<Hashtable>();
								tempBrk = breakLines[0];
								// A breakline list with 2000 or more entries is skipped entirely.
								if (tempBrk != null && tempBrk.Count < 2000)
								{
									for (int m = 0; m < tempBrk.Count; m++)
									{
										Hashtable hash = tempBrk[m];
										if (hash != null && hash.Count > 0)
										{
											string surfacesName = "";
											AutoCAD.Geometry.Point3dCollection transfArray = new AutoCAD.Geometry.Point3dCollection();
											// Key 1 holds the name, so Count − 1 vertices fill the
											// array; a hashtable with 4 entries gives 3 points and
											// 9 doubles.
											double[] pts3DArray = new double[(hash.Count - 1) * 3];
											int countArray = 0;
											object points3DObj;
											for (int key = 1; key <= hash.Count; key++)
											{
												Application.DoEvents();
												Cursor.Current = Cursors.WaitCursor;
												if (key == 1)
												{
													surfacesName = (string) hash[key];
												}
												else
												{
													Point3D pt3D = (Point3D) hash[key];
													// Point3D y goes into the first coordinate and x
													// into the second, the same y-first order the
													// helpers above use.
													AutoCAD.Geometry.Point3d pt3d = new AutoCAD.Geometry.Point3d(pt3D.y, pt3D.x, pt3D.z);
													transfArray.Add(pt3d);
													pts3DArray[countArray] = pt3D.y;
													pts3DArray[countArray + 1] = pt3D.x;
													pts3DArray[countArray + 2] = pt3D.z;
													countArray += 3;
												}
											}
											if (transfArray.Count > 0)
											{
												points3DObj = pts3DArray;
												AutoCAD.Interop.Common.IAcad3DPolyline pLine;
												AutoCAD.Interop.IAcadDocument acadDoc = null;
												try
												{
													acadDoc = m_oAcadApp.ActiveDocument;
												}
												catch (Exception)
												{
													acadDoc = null;
												}
												AutoCAD.Interop.Common.IAcadEntity[] pEnts = new Autodesk.AutoCAD.Interop.Common.IAcadEntity[1];
												if (acadDoc != null)
												{
													if (acadDoc.ModelSpace != null)
													{
														// The breakline is drawn as a 3D polyline in model
														// space, and that entity is handed to
														// AddStandardBreakline; without an active document
														// the breakline is skipped without a message.
														pLine = acadDoc.ModelSpace.Add3DPoly(points3DObj);
														pEnts[0] = (AutoCAD.Interop.Common.AcadEntity)pLine;
														tinSurface.Breaklines.AddStandardBreakline(pEnts, surfacesName, 1);
													}
												}
                                                if (toolStripProgressBar1 != null)
												    toolStripProgressBar1.Increment(1);
                                                else
                                                    return;
											}
										}
									}
								}
							}
							#endregion
						}
					}
					else//Surfaces without TIN
					{
						int removeindex = 0;
						bool remove = false;
						AeccLand.IAeccTinSurface tinSurface = null;
						for (int u = 0; u < m_oAeccDoc.Surfaces.Count; u++)
						{
							try
							{
								tinSurface = m_oAeccDoc.Surfaces[u] as AeccLand.IAeccTinSurface;
							}
							catch (Exception)
							{
								tinSurface = null;
							}
							if (tinSurface != null)
							{
								if (tinSurface.Name.Equals(name))
								{
									removeindex = u;
									remove = true;
									break;
								}
							}
						}
						if (remove)
						{
							m_oAeccDoc.Surfaces.Remove(removeindex);
							tinSurface = null;
						}
						#region Empty CIVIL3D surface + Points

						// The empty surface is created through the .NET API inside this
						// transaction and later fetched through COM by surface.Name, so both APIs
						// work on the same object.
						ObjectId surfaceId = Civil.TinSurface.Create(m_db, name);
						if (!surfaceId.IsNull)
						{
							Civil.TinSurface surface = surfaceId.GetObject(OpenMode.ForWrite) as Civil.TinSurface;
							if (surface != null)
							{
								AutoCAD.Geometry.Point3dCollection vertices = new AutoCAD.Geometry.Point3dCollection();
								Dictionary<int, Point3D> points = Pts[i];
								// Dictionary keys are enumerated in their stored order; a null
								// point shows a message and is not added, but still uses up one
								// pass of the loop.
								IEnumerator keysEnum = points.Keys.GetEnumerator();
								keysEnum.Reset();
								for (int j = 0; j < points.Count; j++)
								{
									Application.DoEvents();
									Cursor.Current = Cursors.WaitCursor;
									keysEnum.MoveNext();
									int key = (int)keysEnum.Current;
									Point3D pt3D = points[key];
									if (pt3D != null)
									{
										double y = pt3D.y;
										double x = pt3D.x;
										double z = pt3D.z;
										AutoCAD.Geometry.Point3d pt = new AutoCAD.Geometry.Point3d(y, x, z);
										vertices.Add(pt);
										if (toolStripProgressBar1 != null)
											toolStripProgressBar1.Increment(1);
										else
											return;
									}
									else
									{
										System.Windows.Forms.MessageBox.Show("Point3D pt3D = (Point3D)points[key]; -> pt3D == null)");
									}
									
								}
								if (!surfStyle.IsNull)
								{
									surface.StyleId = surfStyle;
								}
								try
								{
									// All vertices are added in one call; a failure is reported,
									// and the method goes on to breaklines and boundaries.
									if (vertices.Count > 0)
									{
										surface.AddVertices(vertices);
									}
								}
								catch (Exception e)
								{
									System.Windows.Forms.MessageBox.Show(e.StackTrace + "\n" + e.Message);
								}

								#region :Breakpoints
								try
								{
									if (breakLines != null)
									{
										List<Hashtable> tempBrk = new List<Hashtable>();
										// Breaklines for surface i come from breakLines[i], in
										// step with surfs and Pts.
										tempBrk = breakLines[i];
										if (tempBrk != null && tempBrk.Count < 2000)
										{
											for (int m = 0; m < tempBrk.Count; m++)
											{
												Application.DoEvents();
												Cursor.Current = Cursors.WaitCursor;
												Hashtable hash = tempBrk[m];
												if (hash != null)
												{
													string surfacesName = "";
													AutoCAD.Geometry.Point3dCollection transfArray = new AutoCAD.Geometry.Point3dCollection();
													double[] pts3DArray = new double[(hash.Count-1)*3];
													int countArray = 0;
													for (int key = 1; key <= hash.Count; key++)
													{
														Application.DoEvents();
														Cursor.Current = Cursors.WaitCursor;
														if (key == 1)
														{
															surfacesName = (string)hash[key];
														}
														else
														{
															Point3D pt3D = (Point3D)hash[key];
															
															AutoCAD.Geometry.Point3d pt3d = new AutoCAD.Geometry.Point3d(pt3D.y, pt3D.x, pt3D.z);
															transfArray.Add(pt3d);
															pts3DArray[countArray] = pt3D.y;
															pts3DArray[countArray + 1] = pt3D.x;
															pts3DArray[countArray + 2] = pt3D.z;
															countArray+=3;
														}
													}
													if (transfArray.Count > 0)
													{
														tinSurface = m_oAeccDoc.Surfaces[surface.Name] as AeccLand.IAeccTinSurface;
														object points3DObj = pts3DArray;
														AutoCAD.Interop.Common.IAcad3DPolyline pLine;
														AutoCAD.Interop.IAcadDocument acadDoc = null;
														try
														{
															acadDoc = m_oAcadApp.ActiveDocument;
														}
														catch (Exception)
														{
															acadDoc = null;
														}
														AutoCAD.Interop.Common.IAcadEntity[] pEnts = new Autodesk.AutoCAD.Interop.Common.IAcadEntity[1];
														if (acadDoc != null)
														{
															if (acadDoc.ModelSpace != null)
															{
																pLine = acadDoc.ModelSpace.Add3DPoly(points3DObj);
																pEnts[0] = (AutoCAD.Interop.Common.AcadEntity)pLine;
																tinSurface.Breaklines.AddStandardBreakline(pEnts, surfacesName, 1);
															}
														}
                                                        if (toolStripProgressBar1 != null)
														    toolStripProgressBar1.Increment(1);
                                                        else
                                                            return;
													}													
												}
											}
										}
									}

								}
								catch (Exception e)
								{
									System.Windows.Forms.MessageBox.Show(e.StackTrace + "\n" + e.Message);
								}
								#endregion

								#region :Boundaries
								if (bound != null)
								{
									for (int k = 0; k < bound.Tables.Count; k++)
									{
										DataTable boundTable = bound.Tables[k];
										string val = boundTable.TableName;
										// A boundary table is used when its name starts with the
										// surface name, so a surface named A also takes tables
										// named for AB.
										if (val.StartsWith(surface.Name))
										{
											string boundType = boundTable.Rows[0]["Typ"].ToString();
											Hashtable tab = (Hashtable)boundTable.Rows[0]["Boundary"];
											int count = 0;
											// Boundary keys run from 1 to Count, each holding a
											// Point3D, which gives three values per vertex for
											// AddPolyline.
											double[] boundvert = new double[tab.Count * 3];
											for (int o = 1; o <= tab.Count; o++)
											{
												Application.DoEvents();
												Cursor.Current = Cursors.WaitCursor;
												Point3D p = (Point3D)tab[o];
												boundvert[count] = p.y;
												boundvert[count + 1] = p.x;
												boundvert[count + 2] = p.z;
												count += 3;
											}
											if (boundvert.Length > 0)
											{
												try
												{

													tinSurface = m_oAeccDoc.Surfaces[surface.Name] as AeccLand.IAeccTinSurface;

													AutoCAD.Interop.Common.IAcadPolyline boundLine;
													AutoCAD.Interop.IAcadDocument acadDoc = null;
													try
													{
														acadDoc = m_oAcadApp.ActiveDocument;
													}
													catch (Exception)
													{
														acadDoc = null;
													}

													if (acadDoc != null)
													{
														if (acadDoc.ModelSpace != null)
														{
															boundLine = acadDoc.ModelSpace.AddPolyline(boundvert);
															// The polyline is closed before use. "outer" makes
															// an outer boundary and "hide" a hide boundary,
															// named "boundary" plus the table index, while any
															// other type leaves the polyline drawn with no
															// boundary added.
															boundLine.Closed = true;
															if (boundType.Equals("outer"))
															{
																tinSurface.Boundaries.Add((AutoCAD.Interop.Common.AcadEntity)boundLine, "boundary" + k.ToString(), AeccLand.AeccBoundaryType.aeccBoundaryOuter, true);
															}
															else if (boundType.Equals("hide"))
															{
																tinSurface.Boundaries.Add((AutoCAD.Interop.Common.AcadEntity)boundLine, "boundary" + k.ToString(), AeccLand.AeccBoundaryType.aeccBoundaryHide, true);
															}
														}
													}
												}
												catch (Exception e)
												{
													System.Windows.Forms.MessageBox.Show(e.StackTrace + "\n" + e.Message);
												}
											}
										}
									}
								}
								#endregion

							}
						}
						#endregion
					}
				}
				// One commit covers every .NET change made in this loop.
				trans.Commit();
			}
		}
        #endregion
            #region Parcels

		private void writeParcelsLandXMLtoDWG(List<DataSet> listData)
		{
            // For each DataSet, finds or adds the site named by DataSetName and writes each table
            // as parcel segments. A table with any Curve row is written segment by segment with
            // AddLine and AddCurve; otherwise its vertices are gathered into one closed 3D
            // polyline, which AddFromEntity converts. The progress bar advances once per DataSet.
            if (listData == null)
                return;

			for (int i = 0; i < listData.Count; i++)
			{
				Application.DoEvents();
				Cursor.Current = Cursors.WaitCursor;
				DataSet dataSet = listData[i];
				string siteName = dataSet.DataSetName;
				AeccLand.IAeccSite m_oAeccSite = null;
				for (int j = 0; j < m_oAeccDoc.Sites.Count; j++)
				{
					AeccLand.IAeccSite site = m_oAeccDoc.Sites.Item(j);
					if (site != null && site.Name.Equals(siteName))
					{
						m_oAeccSite = site;
						break;
					}
				}

				if (m_oAeccSite == null)
				{
					m_oAeccSite = m_oAeccDoc.Sites.Add(siteName);
				}
				foreach (DataTable table in dataSet.Tables)
				{
					Application.DoEvents();
					Cursor.Current = Cursors.WaitCursor;
					// The first row stores its start and end and each later row only its end, so n
					// rows need 3n + 3 values; 4 rows give 15 values, which is five vertices,
					// closed afterwards.
					double[] pts3DArray = new double[table.Rows.Count * 3 + 3];
					int countArray = 0;
					bool withCurve = false;
					// A single Curve row is enough to switch the whole table to segment-by-segment
					// writing.
					foreach (DataRow tableRow in table.Rows)
					{
						if (tableRow["type"].ToString().Equals("Curve"))
						{
							withCurve = true;
							break;
						}
					}
					foreach (DataRow row in table.Rows)
					{
						Application.DoEvents();
						Cursor.Current = Cursors.WaitCursor;
						double punkt_1y = double.Parse(row["start y"].ToString());
						double punkt_1x = double.Parse(row["start x"].ToString());

						double punkt_2y = double.Parse(row["end y"].ToString());
						double punkt_2x = double.Parse(row["end x"].ToString());

						double punkt_1z = double.Parse(row["start z"].ToString());
						double punkt_2z = double.Parse(row["end z"].ToString());

						double m_3y = double.Parse(row["cX"].ToString());
						double m_3x = double.Parse(row["cY"].ToString());

						double length = double.Parse(row["length"].ToString());
						double radius = double.Parse(row["radius"].ToString());
						string tableType = row["type"].ToString();
						string dreh = row["rot"].ToString();

						if (countArray == 0)
						{
							// Here x is stored before y, unlike in the other writers in this file.
							pts3DArray[countArray] = punkt_1x;
							pts3DArray[countArray + 1] = punkt_1y;
							pts3DArray[countArray + 2] = punkt_1z;
							pts3DArray[countArray + 3] = punkt_2x;
							pts3DArray[countArray + 4] = punkt_2y;
							pts3DArray[countArray + 5] = punkt_2z;
							countArray += 6;
						}
						else
						{
							pts3DArray[countArray] = punkt_2x;
							pts3DArray[countArray + 1] = punkt_2y;
							pts3DArray[countArray + 2] = punkt_2z;
							countArray += 3;
						}
						if (withCurve)
						{
							if (tableType.Equals("Line"))
							{
								AeccLand.AeccParcelSegment pLine = m_oAeccSite.ParcelSegments.AddLine(punkt_1x, punkt_1y, punkt_2x, punkt_2y);
								pLine.Name = table.TableName;
								pLine.Description = table.TableName;

							}
							else if (tableType.Equals("Curve"))
							{
								// The sign rule flips for arcs of more than half a turn: up to π
								// of central angle, a cw arc gets a negative radius, and beyond it
								// a ccw arc does.
								if (length / radius <= Math.PI)
								{
									if (dreh.Equals("cw"))
									{
										radius = -radius;
									}
								}
								else
								{
									if (dreh.Equals("ccw"))
									{
										radius = -radius;
									}
								}

								// As in the feature-line writer, the curve height is tan(θ/4);
								// radius 20 with length 31.416 gives θ = π/2 and, for cw,
								// tan(−π/8) ≈ −0.4142.
								double height = Math.Tan(((length / radius) / 4));

								AeccLand.AeccParcelSegment pLine = m_oAeccSite.ParcelSegments.AddCurve(punkt_1x, punkt_1y, height, punkt_2x, punkt_2y);
								pLine.Name = table.TableName;
								pLine.Description = table.TableName;
							}
						}
					}
					if (withCurve == false)
					{
						object points3DObj = pts3DArray;
						// Only this polyline case uses m_AcadDocument, so a null document from
						// Load matters only here.
						AutoCAD.Interop.Common.IAcad3DPolyline pLine = m_AcadDocument.ModelSpace.Add3DPoly(points3DObj);
						if (pLine != null)
						{
							pLine.Closed = true;
							AeccLand.AeccParcelSegment pLine1 = m_oAeccSite.ParcelSegments.AddFromEntity((AutoCAD.Interop.Common.AcadEntity)pLine, true);
							pLine1.Name = table.TableName;
							pLine1.Description = table.TableName;
						}
					}
				}
                if (toolStripProgressBar1 != null)
				    toolStripProgressBar1.Increment(1);
                else
                    return;
			}
		}
		#endregion

            #region Points

		private void writePointsHeXMLToDWG(List<object[]> ListHEXP, List<object[]> ListCG, List<string> ListGP, List<string> pointGrpNames, List<string> ptsNames, List<string> ptNoGrpNames)
		{
            // Writes the selected points through COM, then rebuilds the selected point groups. A
            // point is written when its elevation is not NaN and either its group is selected or
            // one of its two names is among the selected point names. Any exception ends the whole
            // method with a message and keeps whatever was written before it.
            if (ListCG == null) 
                return;


            List<string> grpNames = new List<string>(); ;
            List<List<string>> groups = new List<List<string>>();
			try
			{

				// For every group name, collects a list whose first entry is the group name and
				// whose further entries are the names of the matching point rows; a group without
				// members stays an empty list.
				for (int i = 0; i < ListGP.Count; i++)
				{
					Application.DoEvents();
					Cursor.Current = Cursors.WaitCursor;
					grpNames = new List<string>();
					bool stat = false;
					for (int j = 0; j < ListCG.Count; j++)
					{
						if (toolStripProgressBar1 == null)
						{
							return;
						}
						Application.DoEvents();
						Cursor.Current = Cursors.WaitCursor;
						object[] arr = ListCG[j];
						if (ListGP[i].Equals(arr[5].ToString()))
						{
							if (!stat)
							{
								grpNames.Add(arr[5].ToString());
							}
							stat = true;
							grpNames.Add(arr[0].ToString());
						}
					}
					groups.Add(grpNames);
				}
				AeccLand.IAeccPoints m_oAeccPts = m_oAeccDoc.Points;
				for (int i = 0; i < ListHEXP.Count; i++)
				{
					if (toolStripProgressBar1 == null)
					{
						return;
					}
					Application.DoEvents();
					Cursor.Current = Cursors.WaitCursor;
					object[] arr = ListHEXP[i];
					// The two lists are paired by position, so if m_ListCG is shorter, the
					// indexing throws and the outer catch ends the method.
					object[] CGarr = ListCG[i];
					string pName = CGarr[5].ToString();
					double[] pts3DArray = new double[3];
					// These casts unbox, so indices 1 to 3 must be boxed doubles.
					pts3DArray[0] = (double)arr[1];
					pts3DArray[1] = (double)arr[2];
					pts3DArray[2] = (double)arr[3];
					Boolean yes = false;
					if (!(double.IsNaN(pts3DArray[2])) && pointGrpNames.Contains(pName))
					{
						yes = true;
					}
					else if (!(double.IsNaN(pts3DArray[2])) && ptsNames.Contains<object>(CGarr[0]))
					{
						yes = true;
					}
					else if (!(double.IsNaN(pts3DArray[2])) && ptsNames.Contains<object>(CGarr[1]))
					{
						yes = true;
					}

					if (yes)
					{
						AeccLand.IAeccPoint m_oAeccPt2 = m_oAeccPts.Add(pts3DArray);
						if (m_oAeccPt2 != null)
						{
							string style = "";
							// The point is named from CGarr[0] even when it was selected through
							// CGarr[1].
							m_oAeccPt2.Name = CGarr[0].ToString();
							if (arr[5] != null)
							{
								m_oAeccPt2.RawDescription = arr[5].ToString();
							}
							else
							{
								m_oAeccPt2.RawDescription = "";
							}
							if (arr[4] != null)
							{
								style = arr[4].ToString();
							}
							AeccLand.IAeccPointStyle pointStyle = null;
							try
							{
								// A style name that is not in the document throws and is treated
								// as no style, leaving the point's default style.
								pointStyle = m_oAeccDoc.PointStyles[style] as AeccLand.IAeccPointStyle;
							}
							catch (Exception)
							{
								pointStyle = null;
							}
							if (pointStyle != null)
							{
								m_oAeccPt2.set_Style((AeccLand.AeccPointStyle)pointStyle);
							}
							string photo = "";
							if (arr[8] != null)
							{
								photo = arr[8].ToString();
							}
							// When there is a photo name, a hyperlink is added whose URL joins the
							// folder of the opened file with the folder and file from indices 9
							// and 8; a file in folder F with "img" at index 9 and "p.jpg" at index
							// 8 gives F followed by img\p.jpg.
							if (!(photo.Equals("")))
							{
								AutoCAD.Interop.Common.AcadHyperlink link = (AutoCAD.Interop.Common.AcadHyperlink)m_oAeccPt2.Hyperlinks.Add("Alrinor", Type.Missing, Type.Missing);
								string imagesPath = arr[9] + "\\" + arr[8];
								string path = openFileDialog1.FileName;
								path = path.Replace(openFileDialog1.SafeFileName, "");
								link.URL = path + imagesPath;
							}
						}
					}
                    if (toolStripProgressBar1 != null)
					    toolStripProgressBar1.Increment(1);
                    else
                        return;
				}
				
				if (groups.Count > 0)
				{
					for (int s = 0; s < groups.Count; s++)
					{
						if (toolStripProgressBar1 == null)
						{
							return;
						}
						Application.DoEvents();
						Cursor.Current = Cursors.WaitCursor;
						List<string> l = groups[s];
						// The all-points group is never rebuilt, and of the other groups only
						// those the user selected are rebuilt.
						if (l != null && l.Count > 0 && !(l[0].ToString().Equals("_All Points")))
						{
							if (pointGrpNames.Contains(l[0].ToString()))
							{
								for (int c = 0; c < m_oAeccDoc.PointGroups.Count; c++)
								{
									if (m_oAeccDoc.PointGroups.Item(c).Name.Equals(l[0].ToString()))
									{
										// An existing group with the same name is removed first,
										// so the new group starts with only this query.
										m_oAeccDoc.PointGroups.Remove(c);
										break;
									}
								}
								AeccLand.IAeccPointGroup aeccPG = m_oAeccDoc.PointGroups.Add(l[0].ToString());
								StringBuilder sb = new StringBuilder("");
								// Entry 0 is the group name and is skipped; the other names are
								// joined with commas, so ["G1","P1","P2"] gives "P1,P2".
								for (int i = 0; i < l.Count; i++)
								{
									if (toolStripProgressBar1 == null)
									{
										return;
									}
									Application.DoEvents();
									Cursor.Current = Cursors.WaitCursor;
									String t = "";
									if (i == 0)
									{
										l[i].ToString();
									}
									else
									{
										t = l[i].ToString();
										if (t != "")
										{
											if (i == (l.Count - 1))
											{
												sb = sb.Append(t);
											}
											else
											{
												sb = sb.Append(t);
												sb = sb.Append(",");
											}
										}
									}
								}
								if (sb.Length > 0)
								{
									AeccLand.IAeccPointGroupQueryBuilder aeccPGqBuilder = aeccPG.QueryBuilder;
									try
									{
										aeccPGqBuilder.IncludeNames = sb.ToString();
									}
									catch (Exception e)
									{
										MessageBox.Show(e.StackTrace + "\n" + e.Message);
									}
									// Update applies the new IncludeNames query to the group.
									aeccPG.Update();
								}

							}
						}
					}
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.StackTrace + "\n" + e.Message);
			}
		}

		private void writePointsLandXMLToDWG(DataSet data)
		{
            if (data == null) 
                return;

			try
			{
				foreach (DataTable pTable in data.Tables)
				{
					foreach (DataRow row in pTable.Rows)
					{
						Application.DoEvents();
						Cursor.Current = Cursors.WaitCursor;
						double[] val = new double[3];
						val[0] = double.Parse(row["y"].ToString());
						val[1] = double.Parse(row["x"].ToString());
						val[2] = double.Parse(row["z"].ToString());

						if (m_Head.Units_linearUnit.Equals("meter", StringComparison.CurrentCultureIgnoreCase) && m_CivilUnits.Units_linearUnit.Equals("foot", StringComparison.CurrentCultureIgnoreCase))
						{
							for (int i = 0; i < 3; i++)
							{
								val[i] = ToFeet(m_Head, val[i]);
							}
						}
						else if (m_Head.Units_linearUnit.Equals("foot", StringComparison.CurrentCultureIgnoreCase) && m_CivilUnits.Units_linearUnit.Equals("meter", StringComparison.CurrentCultureIgnoreCase))
						{
							for (int i = 0; i < 3; i++)
							{
								val[i] = ToMetric(m_Head, val[i]);
							}
						}
						else if (m_Head.Units_linearUnit.Equals("ussurveyfoot", StringComparison.CurrentCultureIgnoreCase) && m_CivilUnits.Units_linearUnit.Equals("meter", StringComparison.CurrentCultureIgnoreCase))
						{
							for (int i = 0; i < 3; i++)
							{
								val[i] = ToMetric(m_Head, val[i]);
							}
						}
						else if (m_Head.Units_linearUnit.Equals("meter", StringComparison.CurrentCultureIgnoreCase) && m_CivilUnits.Units_linearUnit.Equals("ussurveyfoot", StringComparison.CurrentCultureIgnoreCase))
						{
							m_Head.Units_linearUnit = "ussurveyfoot";
							for (int i = 0; i < 3; i++)
							{
								val[i] = ToFeet(m_Head, val[i]);
							}
							m_Head.Units_linearUnit = "meter";
						}

						object points3DObj = val;
						AeccLand.AeccPoint pPoint = m_oAeccDoc.Points.Add(points3DObj);
						if (pPoint != null)
						{
							pPoint.Name = row["Name"].ToString();
							pPoint.Description = row["ID"].ToString();
						}
                        if (toolStripProgressBar1 != null)
						    toolStripProgressBar1.Increment(1);
                        else
                            return;
					}
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.StackTrace + "\n" + e.Message);
			}
		}
        #endregion

        #endregion write in Civil3D

		#region readXML

		private void readHeXML(string fileName)
		{
			// Reads the file in a fixed order: object count, header, LandXML points, the HeXML
			// points for the names the previous call returned, parcels, surfaces and plan
			// features. Each result is stored in the fields the import handler uses later. A null
			// result from the HeXML points, parcel or surface step stops reading, which leaves the
			// import button disabled and the tree unchanged.
			Cursor.Current = Cursors.WaitCursor;
			m_read = new HeXMLReader(fileName);


			toolStripProgressBar1.Enabled = true;
			toolStripProgressBar1.Step = 1;
			this.toolStripProgressBar1.Visible = true;

			// Import stays disabled until the tree has been loaded at the end, so no import can
			// run on half-read data.
			TSB_importHeXML.Enabled = false;

			toolStripStatusLabel1.Text = "Status: Reading Objects Count...";

			int countObjs = m_read.ReadObjectCountLandXML();
			toolStripStatusLabel1.Text = "Status: Reading Alrinor XML file...";

			// A file with no objects resets the status, hides the progress bar and clears the
			// tree.
			if (countObjs == 0)
			{
				MessageBox.Show("There is no Objects to import like Points, Parcels,Surfaces and Lines", "Alrinor Import", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
				toolStripStatusLabel1.Text = "Status: Ready                                     ";
				toolStripProgressBar1.Value = 0;
				this.toolStripProgressBar1.Visible = false;
				this.uc_HeXML_DetailTreeview1.Clear();
				this.Refresh();
				return;
			}
			this.m_countObjs = countObjs;
			toolStripProgressBar1.Minimum = 0;
			toolStripProgressBar1.Maximum = countObjs;

			if (m_read == null)
			{
				return;
			}

			m_read.ReadLandXMLHeader(out m_Head);

			if (m_read == null)
			{
				return;
			}

			List<string> ptNoName;
			// ptNoName from this call is the input of ReadPointsHeXML, so the two reads must stay
			// in this order.
			m_ListCG = m_read.ReadPointsLandXML(out m_ListPG, out ptNoName, out m_ptNoGrpNames);
			this.Refresh();

			if (m_read == null)
			{
				return;
			}
			m_ListHEXP = m_read.ReadPointsHeXML(ptNoName);
			if (m_ListHEXP == null)
			{
				return;
			}
			this.Refresh();

			if (m_read == null)
			{
				return;
			}
			m_dataSetParcelsCOM = m_read.ReadParcelsLandXML();
			if (m_dataSetParcelsCOM == null)
			{
				return;
			}
			this.Refresh();

			if (m_read == null)
			{
				return;
			}
			m_dataSetSurfs = m_read.ReadSurfacesLandXML(out m_surfs, out m_pts, out m_tin, out m_bound, out m_breakLs, out m_boundTyp);
			if (m_dataSetSurfs == null)
			{
				return;
			}

			this.Refresh();

			if (m_read == null)
			{
				return;
			}
			m_dataSetFL = m_read.ReadPlanFeaturesLandXML();

			this.Refresh();

			if (uc_HeXML_DetailTreeview1 == null)
			{
				return;
			}
			// Checkboxes are switched on only after a full read, because the import handler works
			// from the checked items.
			uc_HeXML_DetailTreeview1.CheckBoxes = true;
			this.toolStripStatusLabel1.Text = "Status: Ready                                     ";
			toolStripProgressBar1.Value = 0;
			this.toolStripProgressBar1.Visible = false;

			this.Refresh();
			uc_HeXML_DetailTreeview1.Load(m_read.m_List_CivilObjs);

			TSB_importHeXML.Enabled = true;
			Cursor.Current = Cursors.Default;
			this.Refresh();

			if (countObjs == 0)
			{
				this.TSB_importHeXML.Enabled = false;
				MessageBox.Show("There is no Objects to import like Points, Parcels, Features Lines or Surfaces.", "Alrinor Import", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
			}
		}
		#endregion readXML

		#region events

		private void importHeXML_Load(object sender, System.EventArgs e)
		{
			// Resolves the COM AutoCAD application from the .NET Application object, then its
			// active document, then the land application through GetInterfaceObject and its active
			// document. A failure in any step shows a message and returns, leaving the later
			// handles null for importHeXML_Shown to detect.
			this.m_oAcadApp = null;
            // The ...2019 ProgIDs replace the defaults before they are used.
            this.m_sAcadProdID = this.m_sAcadProdID2019;
            this.m_sAeccAppProgId = this.m_sAeccAppProgId2019;

			try
			{
				this.m_oAcadApp = (AutoCAD.Interop.IAcadApplication)AutoCAD.ApplicationServices.Application.AcadApplication;
			}
			catch (Exception ex)
			{
				this.m_oAcadApp = null;
				System.Windows.Forms.MessageBox.Show("m_oAcadApp = null\n" + ex.Message + "\n" + ex.InnerException + "\n" + ex.StackTrace, "Alrinor"
				 , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			}

			if (m_oAcadApp == null)
			{
				return;
			}
			if (this.m_oAcadApp != null)
			{
				try
				{
					m_AcadDocument = this.m_oAcadApp.ActiveDocument;
				}
				catch (Exception)
				{
					m_AcadDocument = null;
				}

				try
				{
					m_oAeccApp = (UiLand.IAeccApplication)this.m_oAcadApp.GetInterfaceObject(m_sAeccAppProgId);
				}
				catch (Exception ex)
				{
					this.m_oAeccApp = null;
					System.Windows.Forms.MessageBox.Show("m_oAeccApp = null\n" + ex.Message + "\n" + ex.InnerException + "\n" + ex.StackTrace, "Alrinor"
					 , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				}

				if (m_oAeccApp == null)
				{
					return;
				}

				try
				{
					m_oAeccDoc = (UiLand.IAeccDocument)this.m_oAeccApp.ActiveDocument;
				}
				catch (Exception ex)
				{
					this.m_oAeccDoc = null;
					System.Windows.Forms.MessageBox.Show("m_oAeccDoc = null\n" + ex.Message + "\n" + ex.InnerException + "\n" + ex.StackTrace, "Alrinor"
					 , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				}

				if (m_oAeccDoc == null)
				{
					return;
				}
			}

			try
			{
				// The .NET handles are taken only after the COM steps succeed, because each
				// earlier failure returns.
				m_db = Db.HostApplicationServices.WorkingDatabase;
				m_CivilDoc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;
				m_AcadDoc = AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;

			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.StackTrace + "\n" + ex.Message, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			}
			string progID = "AeccXUiSurvey.AeccSurveyApplication.13.0";
			try
			{
				// The survey application is only probed here, so a missing survey interface is
				// reported when the form opens rather than at import.
				UiSurvey.IAeccSurveyApplication m_oSurveyApp = (UiSurvey.IAeccSurveyApplication)m_oAcadApp.GetInterfaceObject(progID);
				if (m_oSurveyApp != null)
				{
					UiSurvey.IAeccSurveyDocument m_oSurveyDoc = (UiSurvey.IAeccSurveyDocument)m_oSurveyApp.ActiveDocument;
				}
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.StackTrace + "\n" + ex.Message, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			}

		}
        

		private void importHeXML_Shown(object sender, System.EventArgs e)
		{
			// Fixes the layout, resets status and progress, and disables import until a file has
			// been read.
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Width = 490;
			this.MinimumSize = new System.Drawing.Size(490, 546);
			this.toolStripStatusLabel1.Text = "Status: Ready";
			this.toolStripProgressBar1.Maximum = 0;
			this.toolStripProgressBar1.Minimum = 0;
			this.toolStripProgressBar1.Visible = false;
			TSB_importHeXML.Enabled = false;

			// Any missing handle disables the tree and both buttons, which leaves only OK to close
			// the form.
			if (m_CivilDoc == null || m_db == null || m_AcadDoc == null || this.m_oAeccDoc == null || this.m_oAeccApp == null || this.m_oAcadApp == null || m_AcadDocument == null)
			{
				this.uc_HeXML_DetailTreeview1.Enabled = false;
				this.TSB_importHeXML.Enabled = false;
				this.TSB_openHeXML.Enabled = false;
				System.Windows.Forms.MessageBox.Show("PelsaTia Link Import / Export runs only on AutoCAD Civil 3D 2018/2019.\n Wrong AutoCAD Civi3D Version or unable to access Civil3D API", "PelsaTia Link"
				, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				return;
			}

			if (m_CivilDoc != null && m_db != null && m_oAcadApp != null && m_oAeccDoc != null)
			{
				Transaction oTrans = m_db.TransactionManager.StartTransaction();
				Autodesk.Civil.DatabaseServices.CogoPointCollection oCogo = m_CivilDoc.CogoPoints;
				ObjectIdCollection idCMap = m_CivilDoc.GetSurfaceIds();
				ObjectIdCollection alignSites = m_CivilDoc.GetAlignmentIds();
				ObjectIdCollection alignParcel = m_CivilDoc.GetParcelTableIds();
				ObjectIdCollection siteIds = m_CivilDoc.GetSiteIds();
				ObjectIdCollection sitelessAligns = m_CivilDoc.GetSitelessAlignmentIds();
				ObjectIdCollection allPointIds = m_CivilDoc.GetAllPointIds();
				oTrans.Commit();
				AeccLand.IAeccPoints aeccPoints = m_oAeccDoc.Points;
				AeccLand.IAeccSites aeccSites = m_oAeccDoc.Sites;
				AeccLand.IAeccSurfaces aeccSurfaces = m_oAeccDoc.Surfaces;
			}
			this.Refresh();
		}
		#region open / import xml ---> button

		private void TSB_openHeXML_Click(object sender, System.EventArgs e)
		{
			// Open is disabled while the dialog and readHeXML run and is enabled again after they
			// return.
			this.TSB_openHeXML.Enabled = false;

			this.openFileDialog1.FileName = "";
			this.openFileDialog1.Filter = "Alrinor files (*.xml)|*.xml|All files (*.*)|*.*";

			this.openFileDialog1.FilterIndex = 1;
			this.openFileDialog1.Title = "Alrinor import";

			if (this.openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				if (this.openFileDialog1.FileName != null && this.openFileDialog1.FileName.Length > 0)
				{
					this.readHeXML(this.openFileDialog1.FileName);
				}
			}
			this.TSB_openHeXML.Enabled = true;
		}
		private void TSB_importHeXML_Click(object sender, System.EventArgs e)
		{
			// Derives which writers to run from the checked items, runs them, then shows a report
			// and resets the form for the next file.
			bool PointStatus = false;
			bool AreaStatus = false;
			bool SurfaceStatus = false;
			bool LineStatus = false;
			bool PointGroupStatus = false;
			List<string> pointGrpNames = new List<string>();
			List<string> ptsNames = new List<string>();

			this.toolStripStatusLabel1.Text = "Status: Writing Objects to Civil...";
			this.toolStripProgressBar1.Value = 0;
			this.toolStripProgressBar1.Visible = true;
			this.Refresh();
			this.Cursor = Cursors.WaitCursor;
			// Drawing units are read first, because the conversion choice below compares them with
			// the file header.
			readDrawingUnits(out m_CivilUnits);
			m_ListSelectedObj = uc_HeXML_DetailTreeview1.Get_CheckedHeXMLObjects();

			this.toolStripProgressBar1.Maximum = m_countObjs;
			HeXML_Details details = null;
			for (int i = 0; i < m_ListSelectedObj.Count; i++)
			{
				// The exact type comparison means a subclass of one of these types sets no flag.
				if (m_ListSelectedObj[i].GetType() == typeof(HeXML_Point))
				{
					HeXML_Point point = null;
					point = (HeXML_Point)m_ListSelectedObj[i];
					PointStatus = true;
					ptsNames.Add(point.Description_Name);
					// The report's conversion direction comes from the file units compared with
					// the drawing units. Either foot kind toward meter uses Feet2Meter, and meter
					// toward either foot kind uses Meter2Feet; matching units leave details null.
					if (this.m_Head.Units_linearUnit.Equals("meter", StringComparison.CurrentCultureIgnoreCase) && this.m_CivilUnits.Units_linearUnit.Equals("foot", StringComparison.CurrentCultureIgnoreCase))
					{
						details = new HeXML_Details(HeXML_Details.UnitConverter.Meter2Feet);
					}
					else if (this.m_Head.Units_linearUnit.Equals("foot", StringComparison.CurrentCultureIgnoreCase) && this.m_CivilUnits.Units_linearUnit.Equals("meter", StringComparison.CurrentCultureIgnoreCase))
					{
						details = new HeXML_Details(HeXML_Details.UnitConverter.Feet2Meter);
					}
					else if (this.m_Head.Units_linearUnit.Equals("ussurveyfoot", StringComparison.CurrentCultureIgnoreCase) && this.m_CivilUnits.Units_linearUnit.Equals("meter", StringComparison.CurrentCultureIgnoreCase))
					{
						details = new HeXML_Details(HeXML_Details.UnitConverter.Feet2Meter);
					}
					else if (this.m_Head.Units_linearUnit.Equals("meter", StringComparison.CurrentCultureIgnoreCase) && this.m_CivilUnits.Units_linearUnit.Equals("ussurveyfoot", StringComparison.CurrentCultureIgnoreCase))
					{
						details = new HeXML_Details(HeXML_Details.UnitConverter.Meter2Feet);
					}
				}
				else if (m_ListSelectedObj[i].GetType() == typeof(HeXML_Area))
				{
					AreaStatus = true;
				}
				else if (m_ListSelectedObj[i].GetType() == typeof(HeXML_Surface))
				{
					SurfaceStatus = true;
				}
				else if (m_ListSelectedObj[i].GetType() == typeof(HeXML_Line))
				{
					LineStatus = true;
				}
				else if (m_ListSelectedObj[i].GetType() == typeof(HeXML_PointGroup))
				{
					PointGroupStatus = true;
					HeXML_PointGroup ptGrp = (HeXML_PointGroup)m_ListSelectedObj[i];
					pointGrpNames.Add(ptGrp.Description_Name);
				}
			}
			// Writers run in this order, points and groups first, and each runs only when its
			// category was checked.
			if (PointStatus || PointGroupStatus)
			{
				if (m_ListHEXP != null && m_ListHEXP.Count > 0)
				{
					writePointsHeXMLToDWG(m_ListHEXP, m_ListCG, m_ListPG, pointGrpNames, ptsNames, m_ptNoGrpNames);
				}
			}
			if (AreaStatus)
			{
				writeParcelsLandXMLtoDWG(m_dataSetParcelsCOM);

			}
			if (SurfaceStatus)
			{
				// The surface writer reads the file again through ImportXML, so it needs the path
				// still held by the dialog.
				writeSurfacesLandXMLtoDWG(this.openFileDialog1.FileName, m_surfs, m_dataSetSurfs, this.m_pts, this.m_bound, this.m_breakLs, this.m_boundTyp);
			}
			if (LineStatus)
			{
				writeFeatureLineToDWG(this.m_dataSetFL);
			}

           
		

            // FormClosing nulls the status controls, so a form closed during the writers' DoEvents
            // calls stops here.
            if (toolStripStatusLabel1 == null)
            {
                return;
            }
			toolStripStatusLabel1.Text = "Status: Ready                                     ";
			toolStripProgressBar1.Value = 0;
			this.toolStripProgressBar1.Visible = false;

			this.toolStrip1.Refresh();
			this.Cursor = Cursors.Default;

            List<string> output = new List<string>();
            if (details != null)
            {
                details.Detect_Details(m_ListSelectedObj, output);
            }

            // Cancel in the report closes this form; otherwise the tree is cleared and import is
            // disabled, so the file must be opened again before another import.
            if (m_ListSelectedObj != null && m_ListSelectedObj.Count != 0)
            {
                PelsaTiaLinkGUI.Forms.frm_Report frep = new PelsaTiaLinkGUI.Forms.frm_Report();
			    if (details != null)
			    {
                    frep.FillTextBox(details, "Protocol Import HeXML");
			    }
			    else
			    {
				    frep.FillTextBox(m_ListSelectedObj, "Protocol Import HeXML");
			    }
			    frep.Focus();
			    if (frep.ShowDialog() == DialogResult.Cancel)
			    {
				    this.uc_HeXML_DetailTreeview1.Clear();
				    this.TSB_importHeXML.Enabled = false;

				    this.Close();
			    }
            }    


			uc_HeXML_DetailTreeview1.Clear();
			TSB_importHeXML.Enabled = false;

		}
		#endregion import xml --> button

		#region dispose / close

		private void importHeXML_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			#region clear COM Objects
			// Empties and drops the parsed data, frees the reader and drops the application
			// handles. It then disposes the designer container, the status controls and the
			// dialog, disposes the form and forces a collection.
			if (m_ListCG != null)
			{
				m_ListCG.Clear();
				m_ListCG = null;
			}
			if (m_ListHEXP != null)
			{
				m_ListHEXP.Clear();
				m_ListHEXP = null;
			}
			if (m_ListPG != null)
			{
				m_ListPG.Clear();
				m_ListPG = null;
			}
			if (this.m_dataSetFL != null)
			{
				m_dataSetFL.Clear();
				m_dataSetFL = null;
			}
			if (this.m_dataSetParcelsCOM != null)
			{
				for (int i = 0; i < m_dataSetParcelsCOM.Count; i++)
				{
					m_dataSetParcelsCOM[i].Clear();
				}
				m_dataSetParcelsCOM.Clear();
				m_dataSetParcelsCOM = null;
			}
			if (this.m_dataSetSurfs != null)
			{
				m_dataSetSurfs = null;
			}
			if (m_read != null)
			{
				m_read.FreeMem();
				m_read = null;
			}
			m_oAcadApp = null;
			m_oAeccApp = null;
			m_oAeccDoc = null;
			m_db = null;
			m_CivilDoc = null;
			m_AcadDoc = null;

			#endregion

			#region dispose controls
			if (components != null)
			{
				components.Dispose();
			}

			// Nulling the progress bar is what the writers' null checks look for.
			this.toolStripStatusLabel1.Dispose();
			this.toolStripStatusLabel1 = null;
			this.toolStripProgressBar1.Dispose();
			this.toolStripProgressBar1 = null;
			openFileDialog1.Dispose();
			openFileDialog1 = null;
			components = null;
			#endregion

			this.Dispose();


			// GetTotalMemory(true) collects before it returns, and the explicit collect followed
			// by WaitForPendingFinalizers lets finalizers of released objects run before closing
			// completes.
			GC.GetTotalMemory(true);
			GC.Collect();
			GC.WaitForPendingFinalizers();
		}


		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Close raises FormClosing, which does all of the cleanup.
			this.Close();
		}
		protected override void Dispose(bool disposing)
		{
			// Components are released only when disposing, not from a finalizer.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion dispose / close

		#endregion events

        /// <summary>
        /// Designer layout that also wires the Click, Load, Shown and FormClosing handlers;
        /// importHeXML_Shown later widens the form to 490 and raises its minimum size.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(importHeXML));
            this.lblPathtoXml = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.lblProgress = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.TSB_openHeXML = new System.Windows.Forms.ToolStripButton();
            this.TSB_importHeXML = new System.Windows.Forms.ToolStripButton();
            this.uc_HeXML_DetailTreeview1 = new PelsaTiaLinkGUI.UserControls.uc_HeXML_DetailTreeview();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.btnOK = new System.Windows.Forms.Button();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPathtoXml
            // 
            this.lblPathtoXml.AutoSize = true;
            this.lblPathtoXml.Location = new System.Drawing.Point(157, 192);
            this.lblPathtoXml.Name = "lblPathtoXml";
            this.lblPathtoXml.Size = new System.Drawing.Size(0, 13);
            this.lblPathtoXml.TabIndex = 2;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // lblProgress
            // 
            this.lblProgress.AutoSize = true;
            this.lblProgress.Location = new System.Drawing.Point(12, 259);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(0, 13);
            this.lblProgress.TabIndex = 5;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TSB_openHeXML,
            this.TSB_importHeXML});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(404, 25);
            this.toolStrip1.TabIndex = 7;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // TSB_openHeXML
            // 
            this.TSB_openHeXML.Image = ((System.Drawing.Image)(resources.GetObject("TSB_openHeXML.Image")));
            this.TSB_openHeXML.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.TSB_openHeXML.Name = "TSB_openHeXML";
            this.TSB_openHeXML.Size = new System.Drawing.Size(88, 22);
            this.TSB_openHeXML.Text = "Open HeXML";
            this.TSB_openHeXML.Click += new System.EventHandler(this.TSB_openHeXML_Click);
            // 
            // TSB_importHeXML
            // 
            this.TSB_importHeXML.Image = ((System.Drawing.Image)(resources.GetObject("TSB_importHeXML.Image")));
            this.TSB_importHeXML.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.TSB_importHeXML.Name = "TSB_importHeXML";
            this.TSB_importHeXML.Size = new System.Drawing.Size(94, 22);
            this.TSB_importHeXML.Text = "Import HeXML";
            this.TSB_importHeXML.Click += new System.EventHandler(this.TSB_importHeXML_Click);
            // 
            // uc_HeXML_DetailTreeview1
            // 
            this.uc_HeXML_DetailTreeview1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uc_HeXML_DetailTreeview1.CheckBoxes = false;
            this.uc_HeXML_DetailTreeview1.Location = new System.Drawing.Point(-4, 25);
            this.uc_HeXML_DetailTreeview1.Name = "uc_HeXML_DetailTreeview1";
            this.uc_HeXML_DetailTreeview1.Size = new System.Drawing.Size(408, 433);
            this.uc_HeXML_DetailTreeview1.TabIndex = 8;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 490);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(404, 22);
            this.statusStrip1.TabIndex = 9;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(109, 17);
            this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(280, 16);
            this.toolStripProgressBar1.Step = 1;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(327, 464);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 10;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // importHeXML
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(404, 512);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.uc_HeXML_DetailTreeview1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.lblPathtoXml);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(412, 546);
            this.Name = "importHeXML";
            this.Text = "Alrinor HeXML Import";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.importHeXML_FormClosing);
            this.Load += new System.EventHandler(this.importHeXML_Load);
            this.Shown += new System.EventHandler(this.importHeXML_Shown);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
	}
}
