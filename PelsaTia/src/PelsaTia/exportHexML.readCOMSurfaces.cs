/*
 * Reads TIN and TIN volume surfaces from the open Civil document through its COM interface. It
 * copies each surface whose name is selected into its own DataSet of points, triangle faces,
 * breaklines and boundaries, and collects these in m_dataSetSurfs. A first scan measures every
 * surface's point array to find the largest one, and that surface is built before the others so
 * its DataSet comes first in the list when it is selected. For every surface the steps run in a
 * fixed order: points are written and keyed as text, triangle corners are matched back to those
 * keys through Search, then breakline and boundary polylines are flattened into coordinate rows.
 * Application.DoEvents runs inside the long loops, and the toolstrip progress bar advances once
 * per exported surface.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AECC.Interop.UiLand;
using Autodesk.AECC.Interop.Land;
using Autodesk.Civil;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.ApplicationServices;
using Application = System.Windows.Forms.Application;

namespace PelsaTia
{
    public partial class exportHexML : System.Windows.Forms.Form
    {
        /// <summary>
        /// Builds one DataSet per surface that is a TIN or TIN volume surface and whose name is in
        /// surfs; any other surface gets no DataSet. On any exception the catch at the end shows
        /// the stack trace and message in a message box, and m_dataSetSurfs keeps what was added so
        /// far, which can include a partly filled last DataSet.
        /// </summary>
        private void readCOMSurfaces(List<string> surfs)
        {
            // The list is replaced on every call, before the document is checked, so a null
            // m_oAeccDoc leaves an empty list rather than the previous results.
            m_dataSetSurfs = new List<System.Data.DataSet>();
            try
            {
                // Stays 0 when the document has no surfaces; the second pass then runs zero times
                // and the list stays empty.
                int indMax = 0; //um den Index mit den meisten Punkten zu ermitteln
                if (m_oAeccDoc == null) return;
                // This scan only measures the surfaces to find the one with the most point
                // coordinates; nothing is exported here.
                if (m_oAeccDoc.Surfaces.Count > 0)
                {
                    if (m_oAeccDoc == null) return;
                    // Gets one entry per non-null surface in document order. A TIN or TIN volume
                    // surface adds the length of its point array, and any other type adds 0.
                    List<double> listNrOfPiunkte = new List<double>();
                    for (int i = 0; i < m_oAeccDoc.Surfaces.Count; i++)
                    {
                        if (m_oAeccDoc == null) return;
                        IAeccSurface surface = m_oAeccDoc.Surfaces[i];
                        if (surface != null)
                        {
                            IAeccTinSurface tinSurface = null;
                            IAeccTinVolumeSurface tinVolumeSurface = null;
                            // Only these two surface types are cast; for any other type both
                            // variables stay null and the else branch below records 0.
                            if (surface.Type == AeccSurfaceType.aecckTinSurface)
                            {
                                tinSurface = (IAeccTinSurface)surface;
                            }
                            else if (surface.Type == AeccSurfaceType.aecckTinVolumeSurface)
                            {
                                tinVolumeSurface = (IAeccTinVolumeSurface)surface;
                            }
                            if (tinSurface != null || tinVolumeSurface != null)
                            {
                                object points = null;
                                if (tinSurface != null)
                                {
                                    points = tinSurface.Points;
                                }
                                else if (tinVolumeSurface != null)
                                {
                                    points = tinVolumeSurface.Points;
                                }
                                // Points arrive as an object wrapping a flat double array x0, y0,
                                // z0, x1 and so on. Its length is three times the vertex count,
                                // which ranks the surfaces the same way as the vertex count would.
                                double[] locPointsArr = (double[])points;                                
                                listNrOfPiunkte.Add(locPointsArr.Length);
                            }
                            else
                            {
                                // A zero can only be the maximum when every entry is 0. IndexOf
                                // then gives 0, so no surface is handled ahead of the others.
                                listNrOfPiunkte.Add(0);
                            }
                            if (m_oAeccDoc == null) return;
                        }
                    }
                    // Starts the running maximum from the first entry and compares it with every
                    // entry, including the first one again.
                    double maxVL = listNrOfPiunkte[0];
                    for (int i=0;i<listNrOfPiunkte.Count;i++)
                    {

                        maxVL = Math.Max(maxVL, listNrOfPiunkte[i]);
                    }
                    // IndexOf returns the first match, so a tie goes to the earlier entry.
                    // Example: counts 300, 900, 900 give maxVL 900 and indMax 1.
                    indMax = listNrOfPiunkte.IndexOf(maxVL);
                }

                if (m_oAeccDoc == null) return;
                // A one-surface document is sent to index 0. Its surface is then handled by the
                // general loop below and not by the separate first pass.
                if (m_oAeccDoc.Surfaces.Count == 1) indMax = 0;

                //Hauptfläche zuerst behandeln
                if (indMax > 0)
                {
                            // Reached only when the largest surface is not at index 0. When it is
                            // at index 0, the general loop reaches it first anyway, so either way
                            // it leads the list when selected. Example: three selected surfaces
                            // with indMax 2 give DataSets in the order 2, 0, 1.
                            IAeccSurface surfaceMain = m_oAeccDoc.Surfaces[indMax];
                            if (surfaceMain != null)
                            {
                                IAeccTinSurface tinSurfaceMain = null;
                                IAeccTinVolumeSurface tinVolumeSurfaceMain = null;
                                if (surfaceMain.Type == AeccSurfaceType.aecckTinSurface)
                                {
                                    tinSurfaceMain = (IAeccTinSurface)surfaceMain;
                                }
                                else if (surfaceMain.Type == AeccSurfaceType.aecckTinVolumeSurface)
                                {
                                    tinVolumeSurfaceMain = (IAeccTinVolumeSurface)surfaceMain;
                                }
                                // Same type test as in the scan; a surface of another type at
                                // indMax is skipped here and also by the loop below.
                                if (tinSurfaceMain != null || tinVolumeSurfaceMain != null)
                                {
                                    string surfaceNameMain = "";
                                    if (tinSurfaceMain != null) surfaceNameMain = tinSurfaceMain.Name;
                                    else if (tinVolumeSurfaceMain != null) surfaceNameMain = tinVolumeSurfaceMain.Name;
                                    // List.Contains compares strings exactly, with case. A largest
                                    // surface that is not in surfs gets no DataSet, and the loop
                                    // below still skips its index.
                                    if (surfs.Contains(surfaceNameMain))
                                    {
                                        // The DataSet carries the surface name and joins
                                        // m_dataSetSurfs before its tables are filled, so a later
                                        // exception leaves it in the list partly filled.
                                        System.Data.DataSet datas = new System.Data.DataSet(surfaceNameMain);
                                        m_dataSetSurfs.Add(datas);
                                        // The table names and column layouts are repeated in the
                                        // second pass; any change must be made in both places to
                                        // keep every DataSet alike.
                                        DataTable dtMainTable = datas.Tables.Add("Points Table");
                                        DataTable dtFacesTable = datas.Tables.Add("Faces Table");

                                        DataTable dtBrklinesTable = datas.Tables.Add("BKLines Table");
                                        DataTable dtBoundariesTable = datas.Tables.Add("Boundaries Table");

                                        dtMainTable.Columns.Add("id", typeof(int));
                                        dtMainTable.Columns.Add("x", typeof(double));
                                        dtMainTable.Columns.Add("y", typeof(double));
                                        dtMainTable.Columns.Add("z", typeof(double));

                                        dtFacesTable.Columns.Add("f1", typeof(int));
                                        dtFacesTable.Columns.Add("f2", typeof(int));
                                        dtFacesTable.Columns.Add("f3", typeof(int));

                                        dtBrklinesTable.Columns.Add("Nr", typeof(int));
                                        dtBrklinesTable.Columns.Add("x", typeof(double));
                                        dtBrklinesTable.Columns.Add("y", typeof(double));
                                        dtBrklinesTable.Columns.Add("z", typeof(double));

                                        dtBoundariesTable.Columns.Add("Nr", typeof(int));
                                        dtBoundariesTable.Columns.Add("Typ", typeof(string));
                                        dtBoundariesTable.Columns.Add("x", typeof(double));
                                        dtBoundariesTable.Columns.Add("y", typeof(double));
                                        dtBoundariesTable.Columns.Add("z", typeof(double));

                                        object pointsMain = null;
                                        // Points are taken from the concrete TIN or TIN volume
                                        // interface that was cast above.
                                        if (tinSurfaceMain != null) pointsMain = tinSurfaceMain.Points;
                                        else if (tinVolumeSurfaceMain != null) pointsMain = tinVolumeSurfaceMain.Points;
                                        double[] locPointsArrMain = (double[])pointsMain;

                                        // Holds one "x y z" text key per vertex, built with
                                        // ToString under the current culture, in the same order as
                                        // the points table rows. The key at position k therefore
                                        // belongs to the row with id k+1.
                                        List<string> ptsIdL = new List<string>();

                                        // PointsTable-Teil für Hauptfläche
                                        int locIdMainS = 0;
                                        // Ids start at 1 and rise by one per vertex, while the
                                        // array offset steps by three. Example: an array of 9
                                        // doubles gives ids 1, 2 and 3 from offsets 0, 3 and 6.
                                        int locIdMain = 1;
                                        while (locIdMainS < locPointsArrMain.Length)
                                        {
                                            Point3D acadVertexMain = new Point3D();
                                            acadVertexMain.x = locPointsArrMain[locIdMainS + 0];
                                            acadVertexMain.y = locPointsArrMain[locIdMainS + 1];
                                            acadVertexMain.z = locPointsArrMain[locIdMainS + 2];
                                            // The key uses the same x, y, z values that are
                                            // written to the row, so the face step can find a
                                            // point again from its coordinates.
                                            ptsIdL.Add(acadVertexMain.x.ToString() + " " + acadVertexMain.y.ToString() + " " + acadVertexMain.z.ToString());
                                            dtMainTable.Rows.Add(new object[] { locIdMain, acadVertexMain.x, acadVertexMain.y, acadVertexMain.z });
                                            locIdMain++;
                                            locIdMainS = locIdMainS + 3;
                                            // DoEvents lets the form handle pending messages
                                            // during the long loop. The wait cursor is set again
                                            // after it because processing messages can reset
                                            // Cursor.Current.
                                            Application.DoEvents(); System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                                        }
                                        //FacesTable-Teil für Hauptfläche
                                        object outputTrianglesMain = null;
                                        // Each triangle takes 9 doubles in this flat array: the
                                        // full coordinates of its three corners, not point
                                        // indices.
                                        if (tinSurfaceMain != null) outputTrianglesMain = tinSurfaceMain.OutputTriangles;
                                        else if (tinVolumeSurfaceMain != null) outputTrianglesMain = tinVolumeSurfaceMain.OutputTriangles;

                                        // The ids start at 1 but are overwritten for every
                                        // triangle by the Search results.
                                        double[] locOutputTriangArrayD = (double[])outputTrianglesMain;
                                        int  idPt1 = 1, idPt2 = 1, idPt3 = 1;
                                        int locOutCntMain = 0;
                                        // Offsets +0 to +2, +3 to +5 and +6 to +8 are the three
                                        // corners. The counter advances by 9, so a 27-double array
                                        // gives three face rows.
                                        while (locOutCntMain < locOutputTriangArrayD.Length)
                                        {
                                            // Point 1
                                            double xPt1 = locOutputTriangArrayD[locOutCntMain + 0];
                                            double yPt1 = locOutputTriangArrayD[locOutCntMain + 1];
                                            double zPt1 = locOutputTriangArrayD[locOutCntMain + 2];
                                            // Point 2
                                            double xPt2 = locOutputTriangArrayD[locOutCntMain + 3];
                                            double yPt2 = locOutputTriangArrayD[locOutCntMain + 4];
                                            double zPt2 = locOutputTriangArrayD[locOutCntMain + 5];
                                            // Point 3
                                            double xPt3 = locOutputTriangArrayD[locOutCntMain + 6];
                                            double yPt3 = locOutputTriangArrayD[locOutCntMain + 7];
                                            double zPt3 = locOutputTriangArrayD[locOutCntMain + 8];

                                            Point3D acadVertexMain1 = new Point3D();
                                            acadVertexMain1.x = xPt1; acadVertexMain1.y = yPt1; acadVertexMain1.z = zPt1;
                                            // Search receives the key list built above and one
                                            // corner. Its int result is stored unchanged in the
                                            // face row, so f1 to f3 use whatever numbering Search
                                            // returns.
                                            idPt1 = Search(ptsIdL, acadVertexMain1);

                                            Point3D acadVertexMain2 = new Point3D();
                                            acadVertexMain2.x = xPt2; acadVertexMain2.y = yPt2; acadVertexMain2.z = zPt2;
                                            idPt2 = Search(ptsIdL, acadVertexMain2);

                                            Point3D acadVertexMain3 = new Point3D();
                                            acadVertexMain3.x = xPt3; acadVertexMain3.y = yPt3; acadVertexMain3.z = zPt3;
                                            idPt3 = Search(ptsIdL, acadVertexMain3);
                                            // One face row is added per triangle, in the order of
                                            // the triangle array.
                                            dtFacesTable.Rows.Add(new object[] { idPt1, idPt2, idPt3 });

                                            locOutCntMain = locOutCntMain + 9;
                                            Application.DoEvents(); System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                                        }
                                        //BreaklinesTable-Teil für Hauptfläche
                                        int brklinesCntMain = 1;
                                        // Breaklines are read only for plain TIN surfaces, so a
                                        // TIN volume surface keeps an empty breaklines table.
                                        if (tinSurfaceMain != null)
                                        {
                                            for (int ind = 0; ind < tinSurfaceMain.Breaklines.Count; ind++)
                                            {
                                                IAeccSurfaceBreakline breakLine = tinSurfaceMain.Breaklines.Item(ind);
                                                if (breakLine != null)
                                                {
                                                    // One breakline can hold several entities. All
                                                    // vertices of all its 3D polylines share one Nr, and
                                                    // Nr counts breaklines from 1 in collection order.
                                                    // Example: polylines with 3 and 2 vertices give five
                                                    // rows with the same Nr.
                                                    Array bkEntities = (Array)breakLine.BreaklineEntities;
                                                    IAcad3DPolyline poly = null;
                                                    for (int l = 0; l < bkEntities.Length; l++)
                                                    {
                                                        int linkInd = 0;                                                        
                                                        // An entity that is not a 3D polyline makes the cast
                                                        // throw. The catch then leaves the entity loop, so
                                                        // that entity and any later ones of the same
                                                        // breakline add no rows.
                                                        try { poly = (IAcad3DPolyline)bkEntities.GetValue(l); }
                                                        catch (Exception) { poly = null; break; }
                                                        if (poly != null)
                                                        {
                                                            // Coordinates is a flat x, y, z array, read three
                                                            // doubles per row; linkInd restarts at 0 for every
                                                            // polyline.
                                                            double[] polyCoords = (double[])poly.Coordinates;
                                                            while (linkInd < polyCoords.Length)
                                                            {
                                                                Application.DoEvents(); System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                                                                dtBrklinesTable.Rows.Add(new object[] { brklinesCntMain, polyCoords[linkInd], polyCoords[linkInd + 1], polyCoords[linkInd + 2] });
                                                                linkInd = linkInd + 3;
                                                            }
                                                        }
                                                    }
                                                    // Advances for every non-null breakline, even one
                                                    // that added no rows, so Nr values in the table can
                                                    // have gaps.
                                                    brklinesCntMain++;
                                                }
                                            }
                                        }
                                        // Boundaries Table für die Hauptfläche
                                        int boundCntMain = 1;
                                        // Boundaries are read through the base surface interface,
                                        // so TIN and TIN volume surfaces both contribute rows
                                        // here.
                                        for (int ind = 0; ind < surfaceMain.Boundaries.Count; ind++)
                                        {
                                            IAeccSurfaceBoundary boundary = surfaceMain.Boundaries.Item(ind);
                                            if (boundary != null)
                                            {                                                 
                                                IAcadEntity boundEntity = (IAcadEntity)boundary.BoundaryEntity;
                                                IAcadPolyline poly2D = null;
                                                IAcad3DPolyline poly3D = null;
                                                // The boundary entity is first tried as a polyline
                                                // and, only if that cast throws, as a 3D polyline.
                                                // Any other entity type leaves both null and adds no
                                                // rows.
                                                try { poly2D = (IAcadPolyline)boundEntity; }
                                                catch (Exception) {
                                                                      poly2D = null;
                                                                      try { poly3D = (IAcad3DPolyline)boundEntity; }
                                                                      catch (Exception) { poly3D = null; }
                                                                  }
                                                if (poly2D != null || poly3D != null)
                                                {
                                                    Application.DoEvents();
                                                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                                                    double[] polyCoordsB = null;
                                                    if (poly2D != null) polyCoordsB = (double[])poly2D.Coordinates;
                                                    else if (poly3D != null) polyCoordsB = (double[])poly3D.Coordinates;
                                                    // Takes the coordinates in steps of three as x, y,
                                                    // z. Each vertex becomes one row that carries the
                                                    // boundary number and its type text.
                                                    for (int l = 0; l < polyCoordsB.Length; l = l + 3)
                                                    {
                                                        System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                                                        string boundType = null;
                                                        // The type text is the same for every vertex of one
                                                        // boundary. Boundary types other than outer, hide,
                                                        // data clip and show leave Typ null.
                                                        if (boundary.Type == AeccBoundaryType.aeccBoundaryOuter)
                                                        {
                                                            boundType = "outer";
                                                        }
                                                        else if (boundary.Type == AeccBoundaryType.aeccBoundaryHide)
                                                        {
                                                            boundType = "hide";
                                                        }
                                                        else if (boundary.Type == AeccBoundaryType.aeccBoundaryDataClip)
                                                        {
                                                            boundType = "dataclip";
                                                        }
                                                        else if (boundary.Type == AeccBoundaryType.aeccBoundaryShow)
                                                        {
                                                            boundType = "show";
                                                        }
                                                        dtBoundariesTable.Rows.Add(new object[] { boundCntMain, boundType, polyCoordsB[l], polyCoordsB[l + 1], polyCoordsB[l + 2] });
                                                    }
                                                    // Unlike the breakline counter, this advances only
                                                    // when a polyline was found, so boundary numbers run
                                                    // without gaps.
                                                    boundCntMain++;
                                                }
                                            }
                                        }

                                        // Adds one step per exported surface. If the progress bar
                                        // field is null, the method returns here with this surface
                                        // complete and no further surface read.
                                        if (toolStripProgressBar1 != null) toolStripProgressBar1.Value = toolStripProgressBar1.Value + 1;
                                        else return;
                                    }
                                }
                            }
                }
               

                    // Second pass over every surface index in document order. It repeats the
                    // per-surface export steps of the first pass for all surfaces except one
                    // already handled there.
                    for (int i = 0; i < m_oAeccDoc.Surfaces.Count; i++)
                    {
                        System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                        // m_oAeccDoc is checked again on every round, since the DoEvents calls in
                        // the inner loops let other handlers run between surfaces; the loop stops
                        // once the field is null.
                        if (m_oAeccDoc == null) return;
                        // Skips the index exported by the first pass. When indMax is 0 the first
                        // pass did not run, so every index, including 0, is handled here.
                        if (i !=indMax || indMax==0)
                        { 
                        IAeccSurface surface = m_oAeccDoc.Surfaces[i];
                        if (surface != null)
                        {
                            IAeccTinSurface tinSurface = null;
                            IAeccTinVolumeSurface tinVolumeSurface = null;
                            if (surface.Type == AeccSurfaceType.aecckTinSurface)
                            {
                                tinSurface = (IAeccTinSurface)surface;
                            }
                            else if (surface.Type == AeccSurfaceType.aecckTinVolumeSurface)
                            {
                                tinVolumeSurface = (IAeccTinVolumeSurface)surface;
                            }
                            if (tinSurface != null || tinVolumeSurface != null)
                            {
                                // The name comes from the base surface interface here, while the
                                // first pass read it from the cast concrete interface.
                                string surfaceName = surface.Name;
                                    // Same exact-match selection as in the first pass; unselected
                                    // surfaces add nothing to m_dataSetSurfs.
                                    if (surfs.Contains(surfaceName))
                                    {
                                        // The DataSet is added to the list before filling, as in
                                        // the first pass, so the list order follows the surface
                                        // index.
                                        System.Data.DataSet datas = new System.Data.DataSet(surfaceName);
                                        m_dataSetSurfs.Add(datas);
                                        // The tables must keep the same names and columns as in
                                        // the first pass so that every DataSet has the same
                                        // layout.
                                        DataTable dtMainTable = datas.Tables.Add("Points Table");
                                        DataTable dtFacesTable = datas.Tables.Add("Faces Table");
                                        DataTable dtBrklinesTable = datas.Tables.Add("BKLines Table");
                                        DataTable dtBoundariesTable = datas.Tables.Add("Boundaries Table");
                                        dtMainTable.Columns.Add("id", typeof(int));
                                        dtMainTable.Columns.Add("x", typeof(double));
                                        dtMainTable.Columns.Add("y", typeof(double));
                                        dtMainTable.Columns.Add("z", typeof(double));
                                        dtFacesTable.Columns.Add("f1", typeof(int));
                                        dtFacesTable.Columns.Add("f2", typeof(int));
                                        dtFacesTable.Columns.Add("f3", typeof(int));
                                        dtBrklinesTable.Columns.Add("Nr", typeof(int));
                                        dtBrklinesTable.Columns.Add("x", typeof(double));
                                        dtBrklinesTable.Columns.Add("y", typeof(double));
                                        dtBrklinesTable.Columns.Add("z", typeof(double));
                                        dtBoundariesTable.Columns.Add("Nr", typeof(int));
                                        dtBoundariesTable.Columns.Add("Typ", typeof(string));
                                        dtBoundariesTable.Columns.Add("x", typeof(double));
                                        dtBoundariesTable.Columns.Add("y", typeof(double));
                                        dtBoundariesTable.Columns.Add("z", typeof(double));
                                    
                                        // Points are read through the base surface interface, in
                                        // the same flat layout of three doubles per vertex.
                                        double[] pointsArr = (double[])surface.Points;

                                        // Text keys in row order, as in the first pass: position k
                                        // belongs to the point with id k+1. The list is rebuilt
                                        // for each surface, so Search only sees this surface's
                                        // points.
                                        var ptsIdL = new List<string>();
                                        // PointsTable-Teil für Unterfläche
                                        int locIdSurf = 0;
                                        // Ids restart at 1 for every surface, so ids are unique
                                        // only within one DataSet.
                                        int locId = 1;
                                        while (locIdSurf < pointsArr.Length)
                                        {
                                            Point3D acadVertex = new Point3D();
                                            acadVertex.x = pointsArr[locIdSurf + 0];
                                            acadVertex.y = pointsArr[locIdSurf + 1];
                                            acadVertex.z = pointsArr[locIdSurf + 2];

                                            ptsIdL.Add(acadVertex.x.ToString() + " " + acadVertex.y.ToString() + " " + acadVertex.z.ToString());
                                            dtMainTable.Rows.Add(new object[] { locId, acadVertex.x, acadVertex.y, acadVertex.z });
                                            locId++;
                                            locIdSurf = locIdSurf + 3;
                                            Application.DoEvents(); System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                                        }
                                        //FacesTable-Teil für Unterfläche
                                       
                                        object outputTriangles = null;
                                        // The triangles come from the cast concrete interface,
                                        // since the base interface is used only for points, name
                                        // and boundaries.
                                        if (tinSurface != null) outputTriangles = tinSurface.OutputTriangles;
                                        else if (tinVolumeSurface != null) outputTriangles = tinVolumeSurface.OutputTriangles;

                                        double[] outputTriangArrayD = (double[])outputTriangles;
                                        int IdPt1 = 1, IdPt2 = 1, IdPt3 = 1;
                                        int outCnt = 0;
                                        // Reads 9 doubles per triangle and turns each corner back
                                        // into a reference through Search, as in the first pass.
                                        while (outCnt < outputTriangArrayD.Length)
                                        {
                                            // Point 1
                                            double xPt1 = outputTriangArrayD[outCnt + 0];
                                            double yPt1 = outputTriangArrayD[outCnt + 1];
                                            double zPt1 = outputTriangArrayD[outCnt + 2];
                                            // Point 2
                                            double xPt2 = outputTriangArrayD[outCnt + 3];
                                            double yPt2 = outputTriangArrayD[outCnt + 4];
                                            double zPt2 = outputTriangArrayD[outCnt + 5];
                                            // Point 3
                                            double xPt3 = outputTriangArrayD[outCnt + 6];
                                            double yPt3 = outputTriangArrayD[outCnt + 7];
                                            double zPt3 = outputTriangArrayD[outCnt + 8];

                                            Point3D acadVertex1 = new Point3D();
                                            acadVertex1.x = xPt1; acadVertex1.y = yPt1; acadVertex1.z = zPt1;
                                            IdPt1 = Search(ptsIdL, acadVertex1);

                                            Point3D acadVertex2 = new Point3D();
                                            acadVertex2.x = xPt2; acadVertex2.y = yPt2; acadVertex2.z = zPt2;
                                            IdPt2 = Search(ptsIdL, acadVertex2);

                                            Point3D acadVertex3 = new Point3D();
                                            acadVertex3.x = xPt3; acadVertex3.y = yPt3; acadVertex3.z = zPt3;
                                            IdPt3 = Search(ptsIdL, acadVertex3);

                                            dtFacesTable.Rows.Add(new object[] { IdPt1, IdPt2, IdPt3 });

                                            outCnt = outCnt + 9;
                                            Application.DoEvents(); System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                                        }

                                        //BreaklinesTable-Teil für Unterfläche
                                        int brklinesCnt = 1;
                                        // Only plain TIN surfaces have breaklines read, so a TIN
                                        // volume surface gets an empty breaklines table here too.
                                        if (tinSurface != null)
                                        {
                                            for (int ind = 0; ind < tinSurface.Breaklines.Count; ind++)
                                            {
                                                IAeccSurfaceBreakline breakLine = tinSurface.Breaklines.Item(ind);
                                                if (breakLine != null)
                                                {
                                                    Array bkEntities = (Array)breakLine.BreaklineEntities;
                                                    IAcad3DPolyline poly = null;
                                                    for (int l = 0; l < bkEntities.Length; l++)
                                                    {
                                                        int linkInd = 0;
                                                        // A non-3D-polyline entity ends this breakline's
                                                        // entity loop through the catch, and no rows are
                                                        // added for it or for any later entity of that
                                                        // breakline.
                                                        try { poly = (IAcad3DPolyline)bkEntities.GetValue(l); }
                                                        catch (Exception) { poly = null; break; }
                                                        if (poly != null)
                                                        {
                                                            double[] polyCoords = (double[])poly.Coordinates;

                                                            while (linkInd < polyCoords.Length)
                                                            {
                                                                Application.DoEvents(); System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                                                                dtBrklinesTable.Rows.Add(new object[] { brklinesCnt, polyCoords[linkInd], polyCoords[linkInd + 1], polyCoords[linkInd + 2] });
                                                                linkInd = linkInd + 3;
                                                            }
                                                        }
                                                    }
                                                    // Advances for every non-null breakline, even one
                                                    // that added no rows, so Nr can skip numbers.
                                                    brklinesCnt++;
                                                }
                                            }
                                        }
                                        // Boundaries Table für die Unterfläche
                                        int boundCnt = 1;
                                        for (int ind = 0; ind < surface.Boundaries.Count; ind++)
                                        {
                                            IAeccSurfaceBoundary boundary = surface.Boundaries.Item(ind);
                                            if (boundary != null)
                                            {                                                 
                                                IAcadEntity boundEntity = (IAcadEntity)boundary.BoundaryEntity;
                                                IAcadPolyline poly2D = null;
                                                IAcad3DPolyline poly3D = null;
                                                // Tries a polyline cast first and falls back to a 3D
                                                // polyline; any other boundary entity adds no rows
                                                // and does not advance boundCnt.
                                                try { poly2D = (IAcadPolyline)boundEntity; }
                                                catch (Exception) {
                                                                      poly2D = null;
                                                                      try { poly3D = (IAcad3DPolyline)boundEntity; }
                                                                      catch (Exception) { poly3D = null; }
                                                                  }
                                                if (poly2D != null || poly3D != null)
                                                {
                                                    Application.DoEvents();
                                                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                                                    double[] polyCoordsB =null;
                                                    if (poly2D != null) polyCoordsB = (double[])poly2D.Coordinates;
                                                    else if (poly3D != null) polyCoordsB = (double[])poly3D.Coordinates;                                                    
                                                    // Each x, y, z triple becomes one row with the
                                                    // boundary number and type text; the type is
                                                    // recomputed per vertex but does not change within
                                                    // one boundary.
                                                    for (int l = 0; l < polyCoordsB.Length; l = l + 3)
                                                    {
                                                        System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                                                        string boundType = null;
                                                        if (boundary.Type == AeccBoundaryType.aeccBoundaryOuter)
                                                        {
                                                            boundType = "outer";
                                                        }
                                                        else if (boundary.Type == AeccBoundaryType.aeccBoundaryHide)
                                                        {
                                                            boundType = "hide";
                                                        }
                                                        else if (boundary.Type == AeccBoundaryType.aeccBoundaryDataClip)
                                                        {
                                                            boundType = "dataclip";
                                                        }
                                                        else if (boundary.Type == AeccBoundaryType.aeccBoundaryShow)
                                                        {
                                                            boundType = "show";
                                                        }
                                                        dtBoundariesTable.Rows.Add(new object[] { boundCnt, boundType, polyCoordsB[l], polyCoordsB[l + 1], polyCoordsB[l + 2] });
                                                    }
                                                    boundCnt++;
                                                }
                                            }
                                        }
       
                                        // One progress step per exported surface; a null progress
                                        // bar field ends the method after the current surface.
                                        if (toolStripProgressBar1 != null) toolStripProgressBar1.Value = toolStripProgressBar1.Value + 1;
                                        else return;
                                    }
                                }
                            }
                            // m_oAeccDoc is checked once more after each surface before the next
                            // index is read.
                            if (m_oAeccDoc == null) return;
                        }
                    }
            }
            catch (Exception ex) { System.Windows.Forms.MessageBox.Show(ex.StackTrace +"\n"+ ex.Message); }

        }
    }        
}
