/*
 * A Windows Forms dialog that takes the Civil 3D objects checked in a tree view and writes them
 * into one LandXML-based export file through a HeXMLWriter. On load it attaches to the running
 * AutoCAD and Civil COM application and captures the managed database, Civil document and active
 * drawing. Export also uses the unit names held in m_CivilUnits. exportToHeXML reads the checked
 * objects and calls read methods that fill the DataSet fields. It feeds them to the writer in a
 * fixed order, writes the file, then rewrites it to drop blank lines and cut the namespace
 * attribute; helpers compute line intersections from gon directions and arc centers from a bulge
 * or a radius.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Civil.DatabaseServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Interop;
using Autodesk.AECC.Interop.UiLand;
using Autodesk.AutoCAD.Geometry;
using System.IO;
using System.Reflection;
using PelsaTiaLinkNet.Objects;

namespace PelsaTia
{
    public partial class exportHexML : Form
    {
        /// <summary>
        /// InitializeComponent must run first, because Set_Help configures helpProvider1, which the
        /// designer code creates.
        /// </summary>
        public exportHexML()
        {
            InitializeComponent();
            Set_Help();
        }

        /// <summary>
        /// set the help provider for this form
        /// </summary>
        private void Set_Help()
        {
            // The compiled help file is looked up next to this assembly, and the form opens one
            // topic page of it when help is requested (F1).
            string assemblyPath = Path.GetDirectoryName(Assembly.GetAssembly(typeof(exportHexML)).Location);
            string chmFileName = assemblyPath + @"\" + "PelsaTiaLink.chm";
            helpProvider1.HelpNamespace = chmFileName;
            helpProvider1.SetHelpKeyword(this, "PelsaTiaLinkExportHeXml.html");
            helpProvider1.SetHelpNavigator(this, HelpNavigator.Topic);
            helpProvider1.SetShowHelp(this, true);
        }

        private List<HeXML_Point> m_NopointGrp = new List<HeXML_Point>();
        /// <summary>
        /// Writer for the current export; it is replaced on each exportToHeXML call and afterwards
        /// supplies the fileName that is read back and rewritten.
        /// </summary>
        private HeXMLWriter hexWri;

        /// <summary>
        /// Receives the HeXML_Corridor entries from readNetCorridorsNames, which only appends to
        /// it, so the list must exist before that method runs.
        /// </summary>
        private List<object> m_List_CivilObjs;
        public DataSet m_dataSetAligsGeometry;
        /// <summary>
        /// Point data for the checked point groups, passed to both the LandXML and the HeXML point
        /// sections.
        /// </summary>
        private DataSet m_dataSetCG;
        /// <summary>
        /// Point data for the "Other points" entry, filled by readCOMPoints and written only when
        /// that entry is checked.
        /// </summary>
        private DataSet m_dataSetNoGCG;
        private List<DataSet> m_dataSetFL;
        private DataSet m_dataSetParcels;
        private List<DataSet> m_dataSetParcelsCOM;
        /// <summary>
        /// Alignment data used by the HeXML alignment and string-line sections, while
        /// m_dataSetAligsGeom feeds the LandXML alignment section.
        /// </summary>
        private List<DataSet> m_dataSetAligs;
        private List<DataSet> m_dataSetAligsGeom;
        private List<DataSet> m_dataSetSurfs;
        private List<DataSet> m_DataSetProfs;
        /// <summary>
        /// One DataSet per corridor; the first row of each table carries an aligRefs text of the
        /// form name=ref ref, parsed in exportToHeXML.
        /// </summary>
        private List<DataSet> m_DataSetCorridors;

        /// <summary>
        /// The load handler overwrites these defaults with the second numbered pair before the COM
        /// lookup.
        /// </summary>
        string m_sAcadProdID = "AutoCAD.Application";
        string m_sAeccAppProgId = "AeccXUiLand.AeccApplication";

        string m_sAcadProdID2018 = "AutoCAD.Application.22";
        string m_sAeccAppProgId2018 = "AeccXUiLand.AeccApplication.12.0";

        string m_sAcadProdID2019 = "AutoCAD.Application.23";
        string m_sAeccAppProgId2019 = "AeccXUiLand.AeccApplication.13.0";

        /// <summary>
        /// COM handles set in exportHexML_Load; a null value means the load stopped at that step.
        /// </summary>
        private IAcadApplication m_oAcadApp;
        private IAeccApplication m_oAeccApp;
        private IAeccDocument m_oAeccDoc;

        /// <summary>
        /// Managed handles captured at load; readNetCorridorsNames returns early when m_db or
        /// m_CivilDoc is null.
        /// </summary>
        private Database m_db;

        private Autodesk.Civil.ApplicationServices.CivilDocument m_CivilDoc;
        private Autodesk.AutoCAD.ApplicationServices.Document m_AcadDoc;
        /// <summary>
        /// exportToHeXML reads Units_linearUnit without a null check, so this must be filled, for
        /// example by readDrawingUnits, before an export.
        /// </summary>
        private LandXML_Header m_CivilUnits;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.Label pathtohexagonxml;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripButton TSB_ReadCivilObjs;
        private PelsaTiaLinkGUI.UserControls.uc_HeXML_DetailTreeview uc_HeXML_DetailTreeview1;
        private System.Windows.Forms.ToolStripButton TSB_ExportHeXML;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        public System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.Button btnOK;

        #region reading drawing units into new var
        /// <summary>
        /// Maps the drawing's unit settings to LandXML unit names in a new header: meters give
        /// metric area, volume, pressure and temperature names, feet give imperial ones.
        /// </summary>
        private void readDrawingUnits(out LandXML_Header civilUnits)
        {
            civilUnits = new LandXML_Header();
            if (m_CivilDoc.Settings.DrawingSettings.UnitZoneSettings.DrawingUnits == Autodesk.Civil.Settings.DrawingUnitType.Meters)
            {
                civilUnits.Units_linearUnit = "meter";
                civilUnits.Units_areaUnit = "squareMeter";
                civilUnits.Units_volumeUnit = "cubicMeter";
                civilUnits.Units_pressureUnit = "mmHG";
                civilUnits.Units_temperatureUnit = "celsius";
            }
            else if (m_CivilDoc.Settings.DrawingSettings.UnitZoneSettings.DrawingUnits == Autodesk.Civil.Settings.DrawingUnitType.Feet)
            {
                // With feet, the linear unit name follows the imperial-to-metric conversion type;
                // in any other case Units_linearUnit keeps the header's default value.
                if (m_CivilDoc.Settings.DrawingSettings.UnitZoneSettings.ImperialToMetricConversion == Autodesk.Civil.Settings.ImperialToMetricConversionType.InternationalFoot)
                    civilUnits.Units_linearUnit = "foot";
                else if (m_CivilDoc.Settings.DrawingSettings.UnitZoneSettings.ImperialToMetricConversion == Autodesk.Civil.Settings.ImperialToMetricConversionType.UsSurveyFoot)
                    civilUnits.Units_linearUnit = "USSurveyFoot";
                civilUnits.Units_areaUnit = "squareFoot";
                civilUnits.Units_volumeUnit = "cubicFeet";
                civilUnits.Units_pressureUnit = "inchHG";
                civilUnits.Units_temperatureUnit = "fahrenheit";
            }
            // Both branches write decimal degrees, so the header always declares decimal degrees
            // whatever the drawing's angular unit is.
            if (m_CivilDoc.Settings.DrawingSettings.UnitZoneSettings.AngularUnits == Autodesk.Civil.AngleUnitType.Degree)
            {
                civilUnits.Units_angularUnit = "decimal degrees";
                civilUnits.Units_directionUnit = "decimal degrees";
            }
            else
            {
                civilUnits.Units_angularUnit = "decimal degrees";
                civilUnits.Units_directionUnit = "decimal degrees";
            }
        }
        #endregion reading drawing units into new var

        #region convertToMetric
        /// <summary>
        /// Converts by the unit name string, compared case-sensitively: meter passes through, foot
        /// is multiplied by the fixed factor, and any other name, including USSurveyFoot, yields 0.
        /// Example: 100 foot gives about 30.48.
        /// </summary>
        private double ToMetric(LandXML_Header civilUnits, double OldVal)
        {
            double NewVal = 0;
            if (civilUnits.Units_linearUnit.Equals("foot"))
            {
                NewVal = OldVal * 0.3048006096012;  
            }
            else if (civilUnits.Units_linearUnit.Equals("meter"))
                NewVal = OldVal;
            return NewVal;
        }
        #endregion convertToMetric

        #region convertToFeet
        /// <summary>
        /// Mirror of ToMetric: meter is multiplied by the fixed factor, foot passes through, and
        /// any other name gives 0; 10 meter gives about 32.81.
        /// </summary>
        private double ToFeet(LandXML_Header civilUnits, double OldVal)
        {
            double NewVal = 0;
            if (civilUnits.Units_linearUnit.Equals("meter"))
            {
                NewVal = OldVal * 3.28083333333354; 
            }
            else if (civilUnits.Units_linearUnit.Equals("foot"))
                NewVal = OldVal;
            return NewVal;
        }

        /// <summary>
        /// Multiplies by 180/π only when the angular unit string is exactly "Radian"; every other
        /// unit, including the decimal degrees names set by readDrawingUnits, returns 0. Example:
        /// π/2 gives 90.
        /// </summary>
        private double ToDegree(LandXML_Header civilUnits, double OldVal)
        {
            double NewVal = 0;
            if (civilUnits.Units_angularUnit.Equals("Radian"))
            {
                NewVal = OldVal * 57.29577951308232;
            }
            return NewVal;
        }

        /// <summary>
        /// Multiplies by π/180 only when the unit string is exactly "Degree", otherwise returns 0;
        /// 180 gives π.
        /// </summary>
        private double ToDRad(LandXML_Header civilUnits, double OldVal)
        {
            double NewVal = 0;
            if (civilUnits.Units_angularUnit.Equals("Degree"))
            {
                NewVal = OldVal * 0.0174532925199432955261502483;
            }
            return NewVal;
        }

        private double ToDGrad(LandXML_Header civilUnits, double OldVal)
        {
            return 0;
        }

        #endregion convertToFeet

        #region point_helper functions

        /// <summary>Returns the intersection of two lines
        /// given two points on each line.</summary>
        public int schnitt_geraden(double P1x, double P1y, double P2x, double P2y, double Q1x, double Q1y, double Q2x, double Q2y, out double Px, out double Py)
        {
            double E1, E2, C1, C2, D;
            double eps = 1e-5;
            Px = 0;
            Py = 0;

            // Each line is held in implicit form a·x + b·y + c = 0, with (E1, E2, C1) for P and
            // (C2, D, ND) for Q; DE is the determinant and is 0 for parallel lines.
            E1 = P1y - P2y;
            E2 = P2x - P1x;
            C1 = P1x * P2y - P1y * P2x;
            C2 = Q1y - Q2y;
            D = Q2x - Q1x;
            double ND = Q1x * Q2y - Q1y * Q2x;
            double DE = E1 * D - C2 * E2;
            // Returns 0 for parallel lines or when either pair of points coincides, so the
            // division by DE never sees 0.
            if (DE == 0 || ((E1 == 0 && E2 == 0) || (C2 == 0 && D == 0)))
                return 0;
            // Cramer's rule. Example: P1=(0,0), P2=(2,2), Q1=(0,2), Q2=(2,0) gives E1=-2, E2=2,
            // C1=0, C2=2, D=2, ND=-4 and DE=-8, so Px=(2·-4)/-8=1 and Py=(0-8)/-8=1, which lies
            // inside both segments and returns 2.
            Px = (E2 * ND - D * C1) / DE;
            Py = (C1 * C2 - ND * E1) / DE;
            // The point counts as on both segments when it falls inside both bounding boxes
            // widened by eps; otherwise the lines still meet, Px and Py stay set and 1 is
            // returned.
            if ((Px >= Math.Min(P1x, P2x) - eps) && (Px <= Math.Max(P1x, P2x) + eps) &&
              (Px >= Math.Min(Q1x, Q2x) - eps) && (Px <= Math.Max(Q1x, Q2x) + eps) &&
              (Py >= Math.Min(P1y, P2y) - eps) && (Py <= Math.Max(P1y, P2y) + eps) &&
              (Py >= Math.Min(Q1y, Q2y) - eps) && (Py <= Math.Max(Q1y, Q2y) + eps))
                return 2;/* Beide Segmente haben Schnittpunkt */
            else if ((Math.Abs(E1) < 0.0001) && (Math.Abs(E2) < 0.0001) || (Math.Abs(C2) < 0.0001) && (Math.Abs(D) < 0.0001))
                return 0;
            return 1;/* Segmente enthalten keinen Schnittpunkt */
        }

        /// <summary>
        /// Wraps a direction in gon (400 per full turn) into 0..400 by whole turns: -50 becomes
        /// 350, 850 becomes 50, and exactly 400 stays 400.
        /// </summary>
        public void norm(ref double Pwinkel)
        {
            while (Pwinkel < 0)
                Pwinkel = Pwinkel + 400;
            while (Pwinkel > 400)
                Pwinkel = Pwinkel - 400;
        }

        /// <summary>
        /// Intersects two lines, each given by a point (y, x) and a direction in gon, where y grows
        /// with the sine and x with the cosine. Pt1 and Pt2 are ref and come back converted to
        /// radians. Pfehl is 1 only for parallel or degenerate lines; a crossing outside the
        /// 100-unit helper segments still counts as found.
        /// </summary>
        public void geradenSchnitt(double Py1, double Px1, ref double Pt1, double Py2, double Px2, ref double Pt2, out double Pys, out double Pxs, out int Pfehl)
        {

            Pfehl = 0;
            norm(ref Pt1);
            norm(ref Pt2);
            Pt1 = Pt1 * Math.PI / 200;
            Pt2 = Pt2 * Math.PI / 200;
            // A second point 100 units along each direction turns each ray into a segment that
            // schnitt_geraden can take.
            double y1 = Py1 + 100 * Math.Sin(Pt1);
            double x1 = Px1 + 100 * Math.Cos(Pt1);
            double y2 = Py2 + 100 * Math.Sin(Pt2);
            double x2 = Px2 + 100 * Math.Cos(Pt2);
            // x is passed as the first coordinate, so Pxs and Pys receive the matching axes.
            int status = schnitt_geraden(Px1, Py1, x1, y1, Px2, Py2, x2, y2, out Pxs, out Pys);
            if (status == 0)
                Pfehl = 1;
        }

        /// <summary>
        /// Intersects the lines through two main points whose directions are given in radians; on
        /// parallel lines both outputs are set to 0.
        /// </summary>
        private void pointOfIntersection(double hauptpunktRechts, double hauptpunktHoch, double hauptpunktRichtung, double hauptpunktNacRechts, double hauptpunktNacHoch, double hauptpunktNachRichtung, out double pix, out double piy)
        {
            double Py1 = hauptpunktRechts;
            double Px1 = hauptpunktHoch;
            double Pt1 = hauptpunktRichtung;
            double Py2 = hauptpunktNacRechts;
            double Px2 = hauptpunktNacHoch;
            double Pt2 = hauptpunktNachRichtung;
            // Converts radians to gon, the unit geradenSchnitt expects (factor 200/π); for example
            // π/2 becomes 100.
            Pt1 = Pt1 * 180 / Math.PI * 400 / 360;
            Pt2 = Pt2 * 180 / Math.PI * 400 / 360;
            int Pfehl = 0;
            // Because of the argument order, pix receives the Pys result (Rechts axis) and piy the
            // Pxs result (Hoch axis).
            geradenSchnitt(Py1, Px1, ref Pt1, Py2, Px2, ref Pt2, out pix, out piy, out Pfehl);
            if (Pfehl == 0)
            {
            }
            else
            {
                pix = 0;
                piy = 0;
            }
        }
        #endregion point_helper functions

        /// <summary>
        /// Attaches to the running application in three COM steps, each of which shows an error
        /// dialog and stops the load on failure, then captures the managed database, Civil document
        /// and MDI document.
        /// </summary>
        private void exportHexML_Load(object sender, EventArgs e)
        {
            m_oAcadApp = null;
            // The numbered ProgIDs replace the defaults, so the Civil interface lookup asks for
            // that specific registered ProgID.
            m_sAcadProdID = m_sAcadProdID2019;
            m_sAeccAppProgId = m_sAeccAppProgId2019;
            // COM Objekt anlegen
            #region create COM object
            try
            {
                m_oAcadApp = (IAcadApplication)Autodesk.AutoCAD.ApplicationServices.Application.AcadApplication;
            }
            catch (Exception ex)
            {
                m_oAcadApp = null;
                MessageBox.Show("m_oAcadApp = null\n" + ex.Message + "\n" + ex.InnerException + "\n" + ex.StackTrace, "Alrinor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (m_oAcadApp == null)
                return;
            else
            {
                try
                {
                    // The Civil COM application is reached through the AutoCAD object's
                    // GetInterfaceObject with the ProgID rather than being created directly.
                    m_oAeccApp = (IAeccApplication)m_oAcadApp.GetInterfaceObject(m_sAeccAppProgId);
                }
                catch (Exception ex)
                {
                    m_oAeccApp = null;
                    MessageBox.Show("m_oAeccApp = null\n" + ex.Message + "\n" + ex.InnerException + "\n" + ex.StackTrace, "Alrinor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (m_oAeccApp == null)
                    return;
                else
                {
                    try
                    {
                        m_oAeccDoc = (IAeccDocument)m_oAeccApp.ActiveDocument;
                    }
                    catch (Exception ex)
                    {    
                        m_oAeccDoc = null;
                        MessageBox.Show("m_oAeccDoc = null\n" + ex.Message + "\n" + ex.InnerException + "\n" + ex.StackTrace, "Alrinor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    if (m_oAeccDoc == null)
                        return;
                }
            }
            #endregion create COM object
            // A failure here only shows a message; the fields keep their previous values (null on
            // the first load), which later methods test for.
            try
            {
                m_db = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
                m_CivilDoc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;
                m_AcadDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            }
            catch(Exception a)
            {
                System.Windows.Forms.MessageBox.Show(a.StackTrace + "\n" + a.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        public List<string> main_line = new List<string>();
        #region methods_helper
        /// <summary>
        /// Finds a point in a list of "x y z" strings and returns its 1-based position, or 0 when
        /// it is absent (IndexOf's -1 plus one). The match is exact on the default double-to-string
        /// text, so 1 and 1.0000001 differ.
        /// </summary>
        private int Search(List<string> Pts, Point3D point)
        {
            string PString = point.x + " " + point.y + " " + point.z;
            return Pts.IndexOf(PString) + 1;

        }

        /// <summary>
        /// Berechnet die Koordinaten des Kreismittelpunktes
        /// </summary>
        private void centerPoint3(double sx, double sy, double ex, double ey, double bulge, out double cx, out double cy)
        {
            // The radius comes from the chord length d and the bulge b as |d/4·(b + 1/b)|; a bulge
            // of 0 makes 1/b infinite, so only arc segments give a usable center.
            double distance = Math.Sqrt(Math.Pow((sx - ex), 2) + Math.Pow((sy - ey), 2));
            double radius = Math.Abs(0.25 * distance * (bulge + 1 / bulge)); // radius
            double angleOfChord; // angle Of Chord is the angle of the chord from start point to end point 
            // The chord direction is found in radians over 0..2π; vertical and horizontal chords
            // are handled apart so Atan never gets a zero divisor.
            if (ex == sx)
            {
                if (sy > ey)
                    angleOfChord = 3 * Math.PI / 2;
                else
                    angleOfChord = Math.PI / 2;

            }
            else if (ey == sy)
            {
                if (sx > ex)
                    angleOfChord = Math.PI;
                else
                    angleOfChord = 0;
            }
            else
            {
                // Atan returns -π/2..π/2, so the quadrant corrections shift it onto the full
                // circle.
                angleOfChord = (Math.Atan((ey - sy) / (ex - sx)));
                if (ex - sx < 0 && ey - sy > 0) // 2nd quadrant
                    angleOfChord = angleOfChord + Math.PI;
                else if (ex - sx < 0 && ey - sy < 0) // 3rd quadrant
                    angleOfChord = angleOfChord + Math.PI;
                else if (ex - sx > 0 && ey - sy < 0) // 4th quadrant
                    angleOfChord = angleOfChord + 2 * Math.PI;
            }

            // find central Point
            cx = ((sx + ex) / 2 - Math.Sign(bulge) * (radius - ((distance * Math.Abs(bulge)) * 0.5)) * Math.Sin(angleOfChord));
            // The center lies on the chord's perpendicular bisector at radius minus sagitta
            // (d·|b|/2) from the midpoint, on the side picked by the bulge's sign. Example: start
            // (0,0), end (2,0) and bulge 1 give d=2, radius 1 and angle 0, so the center is (1,0).
            cy = ((sy + ey) / 2 + Math.Sign(bulge) * (radius - ((distance * Math.Abs(bulge)) * 0.5)) * Math.Cos(angleOfChord));
        }

        /// <summary>
        /// Finds the center of a circle with signed radius Pr through two points given as (y, x).
        /// Pfehl reports the case: 3 for zero radius (chord midpoint returned), 2 for identical
        /// points (first point returned), 1 when the chord is longer than the diameter (outputs
        /// stay 0), and 0 otherwise. The sign of Pr picks the side of the chord.
        /// </summary>
        private void c_upm2(double Pr, double Py1, double Px1, double Py3, double Px3, out double Pym, out double Pxm, out int Pfehl)
        {
            double z, Pklein;
            double Pauf, Pb, Yb, Py, Xb, Px;
            Pxm = 0; Pym = 0;
            if (Pr == 0)
            {
                Pfehl = 3;
                Pym = 0.5 * (Py1 + Py3);
                Pxm = 0.5 * (Px1 + Px3);
                return;
            }
            Py = Py3 - Py1;
            Px = Px3 - Px1;
            if (Py == 0 && Px == 0)
            {
                Pfehl = 2;
                Pym = Py1;
                Pxm = Px1;
                return;
            }
            Pfehl = 0;
            double l = Math.Sqrt(Py * Py + Px * Px);
            z = 2 * Math.Abs(Pr);
            // When the chord equals the diameter within 0.0001, the center is the chord midpoint.
            if (Math.Abs(l - z) < 0.0001)
            {
                Pym = 0.5 * (Py1 + Py3);
                Pxm = 0.5 * (Px1 + Px3);
                return;
            }


            // Pauf and Yb form the chord midpoint, and Xb and Pb the half-chord components; the
            // center moves off the midpoint along the chord's perpendicular by Pklein =
            // sqrt(4r²/l² - 1) times the half chord.
            Pauf = 0.5 * (Py3 + Py1);
            Pb = 0.5 * (Px3 - Px1);
            Yb = 0.5 * (Px3 + Px1);
            Xb = 0.5 * (Py3 - Py1);
            z = 4 * Pr * Pr / (l * l);
            Pklein = z - 1;
            if (Pklein < 0)
                if (Math.Abs(Pklein) < 0)
                    Pklein = 0;
                else
                    Pfehl = 1;
            if (Pfehl == 0)
            {
                Pfehl = 0;
                // Example: points (y,x) = (0,0) and (0,2) with Pr = √2 give l=2, Pklein=1,
                // midpoint (0,1) and half chord (0,1), so Pr>0 yields the center (1,1), which is
                // √2 from both points.
                Pklein = Math.Sqrt(Pklein);
                if (Pr < 0)
                {
                    Pym = Pauf - Pb * Pklein;
                    Pxm = Yb + Xb * Pklein;
                }
                else
                {
                    Pym = Pauf + Pb * Pklein;
                    Pxm = Yb - Xb * Pklein;
                }
            }
        }
        #endregion
        /// <summary>
        /// Runs one whole export to fileName: it collects the checked tree entries, fills data sets
        /// through the read methods and hands them to a new HeXMLWriter in a fixed section order.
        /// It then writes the file, rewrites it line by line, shows a report and clears the tree.
        /// It needs m_CivilUnits filled and a successful load.
        /// </summary>
        public void exportToHeXML(string fileName)
        {
            bool hastarea = false;
            bool hassurf = false;
            bool hasalignment = false;
            bool hasline = false;
            bool hascorridor = false;
            bool hasnetpoints = false;
            bool hasProfile = false;
            this.Cursor = Cursors.WaitCursor;
            toolStripStatusLabel1.Text = "Status: Export to alrinor file";
            toolStripProgressBar1.Value = 0;
            toolStripProgressBar1.Visible = true;
            List<object> CheckedObjs = uc_HeXML_DetailTreeview1.Get_CheckedHeXMLObjects();
            // Two steps are allowed per checked object; only some stages increment the bar, and it
            // is set to Maximum after writing.
            toolStripProgressBar1.Maximum = CheckedObjs.Count * 2;
            toolStripProgressBar1.Step = 1;
            this.Refresh();

            #region read which objects are checked an need to export to the hexml file
            List<string> alignments = new List<string>();
            List<string> pointgroups = new List<string>();
            List<string> surfaces = new List<string>();
            List<string> corridors = new List<string>();
            List<string> profs = new List<string>();
            List<string> profForPrep = new List<string>();
            int p_Aligcounter = 0;
            // Each checked object sets a section flag by its exact runtime type, so a subclass
            // would match no branch.
            for (int i = 0; i < CheckedObjs.Count; i++)
            {
                if (CheckedObjs[i].GetType() == typeof(HeXML_PointGroup))
                {
                    hasnetpoints = true;
                    HeXML_PointGroup group = (HeXML_PointGroup)CheckedObjs[i];
                    pointgroups.Add(group.Description_Name);
                }
                else if (CheckedObjs[i].GetType() == typeof(HeXML_Area))
                    hastarea = true;
                else if (CheckedObjs[i].GetType() == typeof(HeXML_Surface))
                {
                    hassurf = true;
                    HeXML_Surface surf = (HeXML_Surface)CheckedObjs[i];
                    surfaces.Add(surf.Description_Name);
                }
                else if (CheckedObjs[i].GetType() == typeof(HeXML_Line))
                    hasline = true;
                else if (CheckedObjs[i].GetType() == typeof(HeXML_Alignment))
                {
                    HeXML_Alignment alig = (HeXML_Alignment)CheckedObjs[i];
                    alignments.Add(alig.Description_Name);
                    hasalignment = true;
                    if (alig.Profiles != null && alig.Profiles.Count > 0)
                    {
                        for (int j = 0; j < alig.Profiles.Count; j++)
                        {

                            HeXML_Profile prof = alig.Profiles[j];
                            if (prof.IsSelected)
                            {
                                hasProfile = true;
                                // Key format is alignment=profile_counter, where the counter grows
                                // over every profile of every checked alignment, selected or not.
                                // If the first alignment A has an unselected profile and then a
                                // selected profile P, the key is A=P_1.
                                profForPrep.Add(alig.Description_Name + "=" + prof.Description_Name + "_" + p_Aligcounter);
                            }
                            p_Aligcounter++;
                        }
                    }
                }
                else if (CheckedObjs[i].GetType() == typeof(HeXML_Corridor))
                {
                    hascorridor = true;
                    HeXML_Corridor corridor = (HeXML_Corridor)CheckedObjs[i];
                    corridors.Add(corridor.Description_Name);
                    // Intern_String holds the baseline alignment name set by
                    // readNetCorridorsNames, so profs gets one entry per checked corridor.
                    profs.Add(corridor.Intern_String);
                }
            }
            #endregion read which objects are checked an need to export to the hexml file

            #region create the new huge hexml file
            hexWri = new HeXMLWriter(fileName);
            // Units are compared case-insensitively here; a linear unit other than meter, foot or
            // ussurveyfoot skips PutUnits.
            if (m_CivilUnits.Units_linearUnit.Equals("meter", StringComparison.CurrentCultureIgnoreCase))
                hexWri.PutUnits("Metric", m_CivilUnits.Units_areaUnit, m_CivilUnits.Units_linearUnit, m_CivilUnits.Units_volumeUnit, m_CivilUnits.Units_angularUnit, m_CivilUnits.Units_directionUnit, m_CivilUnits.Units_temperatureUnit, m_CivilUnits.Units_pressureUnit);
            else if (m_CivilUnits.Units_linearUnit.Equals("foot", StringComparison.CurrentCultureIgnoreCase) || m_CivilUnits.Units_linearUnit.Equals("ussurveyfoot", StringComparison.CurrentCultureIgnoreCase))
                hexWri.PutUnits("Imperial", m_CivilUnits.Units_areaUnit, m_CivilUnits.Units_linearUnit, m_CivilUnits.Units_volumeUnit, m_CivilUnits.Units_angularUnit, m_CivilUnits.Units_directionUnit, m_CivilUnits.Units_temperatureUnit, m_CivilUnits.Units_pressureUnit);
            hexWri.AppName = "Alrinor Geosystem AG";

            if (hasnetpoints)
            {
                // The "Other points" entry is read through readCOMPoints into its own data set and
                // added before the named groups, advancing the bar twice.
                if (pointgroups.Contains("Other points"))
                {
                    readCOMPoints();
                    if (toolStripProgressBar1 != null)
                        toolStripProgressBar1.Increment(1);
                    else
                    {
                        return;
                    }

                    hexWri.AddNetPointsLandXML(m_dataSetNoGCG);
                    if (toolStripProgressBar1 != null)
                        toolStripProgressBar1.Increment(1);
                    else
                    {
                        return;
                    }

                }
                readCOMNETPointGroups(pointgroups);
                hexWri.AddNetPointsLandXML(m_dataSetCG);
            }

            if (hasline)
                hexWri.AddFeaturesLinesLandXML(m_dataSetFL);

            if (hastarea)
                hexWri.AddParcelsLandXML(m_dataSetParcelsCOM);

            if (hassurf)
            {
                readCOMSurfaces(surfaces);
                hexWri.AddSurfacesLandXML(m_dataSetSurfs);
            }

            List<string> aligsForExportIrregularLines = new List<string>();
            List<string> aligsAreInCorridors = new List<string>();
            if (hascorridor)
                readNETCorridors(corridors);

            if (hasalignment)
            {
                hexWri.addAlignmentsLandXML(m_dataSetAligsGeom, alignments, hascorridor, hasalignment, profForPrep, profs);
                if (hasProfile)
                    hexWri.addProfsLandXML(m_DataSetProfs, profForPrep);
            }
            // Collects every alignment name referenced by corridors: an aligRefs value like
            // "Main=L1 L2" loses the text up to '=' and the rest is split on spaces, giving L1 and
            // L2. A missing column or any other error skips only that table.
            if (hasalignment && m_DataSetCorridors != null)
            {
                for (int e = 0; e < m_DataSetCorridors.Count; e++)
                {
                    foreach (DataTable table in m_DataSetCorridors[e].Tables)
                    {
                        if (table.Rows.Count > 0)
                        {
                            try
                            {
                                string value = table.Rows[0]["aligRefs"].ToString();
                                int idxDopt = value.IndexOf('=');
                                // A '=' at position 0 is not removed, so such a value is split
                                // whole.
                                if (idxDopt > 0)
                                    value = value.Remove(0, idxDopt + 1);
                                string[] values = value.Split(' ');
                                for (int k = 0; k < values.Length; k++)
                                {
                                    aligsAreInCorridors.Add(values[k]);
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }
                }
            }

            // Second pass over the same tables: the part before '=' (Main in the example) names an
            // alignment for the irregular-line export. References are added only if not yet
            // listed, so duplicates from the first pass remain.
            if (hascorridor)
            {
                for (int f = 0; f < m_DataSetCorridors.Count; f++)
                {
                    foreach (DataTable table in m_DataSetCorridors[f].Tables)
                    {
                        if (table.Rows.Count > 0)
                        {
                            try
                            {
                                string value = table.Rows[0]["aligRefs"].ToString();
                                int idxDopt = value.IndexOf('=');
                                if (idxDopt > 0)
                                {
                                    string nameAlig = value.Substring(0, idxDopt);
                                    aligsForExportIrregularLines.Add(nameAlig);
                                    value = value.Remove(0, idxDopt + 1);
                                }
                                string[] values = value.Split(' ');
                                for (int k = 0; k < values.Length; k++)
                                {
                                    if (!aligsAreInCorridors.Contains(values[k]))
                                        aligsAreInCorridors.Add(values[k]);
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }
                }
                // With no alignments checked, the corridor baseline alignments are exported as the
                // alignment list together with the selected profiles.
                if (!hasalignment)
                {
                    hexWri.addAlignmentsLandXML(m_dataSetAligsGeom, aligsForExportIrregularLines, hascorridor, hasalignment, profForPrep, profs);
                    hexWri.addProfsLandXML(m_DataSetProfs, profForPrep);
                }
            }

            if (hascorridor != false)
                hexWri.addAlignmentsLandXMLIrregularLines(m_DataSetCorridors);

            // Calls after this one add the HeXML sections in the order of the flags: points, then
            // alignments, then string-line layers.
            hexWri.AddNodeHeXML();

            if (hasnetpoints)
            {
                if (pointgroups.Contains("Other points"))
                    hexWri.AddNetPointsHeXML(m_dataSetNoGCG);
                hexWri.AddNetPointsHeXML(m_dataSetCG);
            }

            // The alignment name list depends on the flags: the checked alignments when any are
            // checked, otherwise the corridor baseline names; with neither flag set no alignment
            // section is added.
            if ((hasalignment == true) && hascorridor != false)
                hexWri.addAlignmentsHeXML(m_dataSetAligs, hascorridor, alignments, hasalignment, profForPrep, profs);
            else if ((hascorridor != false) && (hasalignment == false))
                hexWri.addAlignmentsHeXML(m_dataSetAligs, hascorridor, aligsForExportIrregularLines, hasalignment, profForPrep, profs);
            else if ((hascorridor == false) && (hasalignment != false))
                hexWri.addAlignmentsHeXML(m_dataSetAligs, hascorridor, alignments, hasalignment, profForPrep, profs);

            if (hascorridor != false)
                hexWri.AddRRStringLineLayers(m_DataSetCorridors, m_dataSetAligs);
            if (hasalignment != false)
                hexWri.AddRRStringLineLayers(aligsForExportIrregularLines, aligsAreInCorridors, hascorridor, hasalignment);

            hexWri.substringAlignments16CharMaxNoBlank();
            hexWri.Write();
            if (toolStripProgressBar1 != null)
                toolStripProgressBar1.Value = toolStripProgressBar1.Maximum;
            // The written file is read back and rewritten, with blank lines dropped. The line
            // carrying both xmlns:xsi and the marker text is cut from the space before that
            // attribute up to, but not including, its last character; for example <R
            // xmlns:xsi="a"> becomes <R>.
            StreamReader sr = new StreamReader(hexWri.fileName);
            List<string> temp_lines = new List<string>();
            string line = sr.ReadLine();
            // The first line is kept unchanged when non-empty, even if it contains the marker.
            if ((line != null) && (line.Length > 0))
                temp_lines.Add(line);
            while ((line = sr.ReadLine()) != null)
            {
                if ((line != null) && (line.Length > 0) && (!line.Contains("HexagonLandXML")))
                    temp_lines.Add(line);
                else if ((line != null) && (line.Length > 0) && (line.Contains("xmlns:xsi") && line.Contains("HexagonLandXML")))
                {
                    int idxDopt = line.IndexOf("xmlns:xsi");
                    string line2 = line.Remove(idxDopt - 1, line.Length - idxDopt);
                    temp_lines.Add(line2);
                }
                else if ((line != null) && (line.Length > 0) && (line.Contains("HexagonLandXML")))
                    temp_lines.Add(line);
            }
            sr.Close();
            // The file is rewritten only after the reader is closed, since both use the same path.
            StreamWriter sw = new StreamWriter(hexWri.fileName);
            for (int k = 0; k < temp_lines.Count; k++)
                sw.WriteLine(temp_lines[k]);
            sw.Close();
            #endregion create the new huge hexml file
            this.Cursor = Cursors.Default;
            if (toolStripStatusLabel1 != null)
                toolStripStatusLabel1.Text = "Status:Ready                                     ";
            toolStripProgressBar1.Value = 0;
            toolStripProgressBar1.Visible = false;
            this.Refresh();

            // Cancel on the report closes the form; otherwise the tree is still cleared and export
            // disabled, so a new read is needed before the next export.
            if (CheckedObjs.Count > 0)
            {
                #region Show report
                PelsaTiaLinkGUI.Forms.frm_Report report = new PelsaTiaLinkGUI.Forms.frm_Report();
                report.FillTextBox(CheckedObjs, "Protocol Export HeXML");
                if (report.ShowDialog() == DialogResult.Cancel)
                {
                    uc_HeXML_DetailTreeview1.Clear();
                    TSB_ExportHeXML.Enabled = false;
                    this.Close();
                }
                #endregion Show report
            }
            uc_HeXML_DetailTreeview1.Clear();
            TSB_ExportHeXML.Enabled = false;
        }

        #region readNetCorridorsNames

        /// <summary>
        /// Builds one HeXML_Corridor per valid corridor and appends it to m_List_CivilObjs. It
        /// takes the corridor's name and, as Intern_String, the alignment name of the first
        /// baseline with both a valid alignment and a valid profile; with no such baseline
        /// Intern_String is left unset. Early returns inside the using block leave without Commit,
        /// which aborts the read-only transaction.
        /// </summary>
        public void readNetCorridorsNames()
        {
            if (m_db == null)
                return;
            using (Transaction acTrans = m_db.TransactionManager.StartTransaction())
            {
                if (m_CivilDoc == null)
                    return;
                foreach (ObjectId corridorId in m_CivilDoc.CorridorCollection)
                {
                    if (!corridorId.IsNull && corridorId.IsValid)
                    {
                        Corridor corridor = acTrans.GetObject(corridorId, OpenMode.ForRead) as Corridor;
                        HeXML_Corridor corr = new HeXML_Corridor();
                        corr.Description_Name = corridor.Name;
                        corr.Intern_Name = "";
                        for (int c = 0; c < corridor.Baselines.Count; c++)
                        {
                            Baseline baseline = corridor.Baselines[c];
                            if (baseline == null)
                                continue;
                            if (baseline.AlignmentId.IsNull == false && baseline.AlignmentId.IsValid)
                            {
                                if (baseline.ProfileId.IsNull == false && baseline.ProfileId.IsValid)
                                {
                                    Alignment alignment = acTrans.GetObject(baseline.AlignmentId, OpenMode.ForRead) as Alignment;
                                    corr.Intern_String = alignment.Name;
                                    // break keeps only the first matching baseline.
                                    break;
                                }
                            }
                        }
                        m_List_CivilObjs.Add(corr);

                        if (toolStripProgressBar1 != null)
                            toolStripProgressBar1.Increment(1);
                        else
                        {
                            return;
                        }

                        // DoEvents lets the form repaint the progress bar between corridors; the
                        // wait cursor is set again in case message processing changed it.
                        Application.DoEvents();
                        Cursor.Current = Cursors.WaitCursor;
                    }
                }
                // Commit follows the loop; since objects were only opened for read, it just ends
                // the transaction.
                acTrans.Commit();
            }
        }
        #endregion readNetCorridorsNames
    }
}
