/*
 * Walks the entities of a Civil 3D alignment, starting at its first entity and following the
 * EntityAfter chain, and appends their geometry to the caller's DataTable as rows of 23 values. A
 * plain line, arc or spiral gives one row. A compound entity is split into one row per sub-entity,
 * and all of them carry the same counter in column 0. Spiral rows look at the neighbouring
 * entities through EntityBeforeOrNull and EntityAfterOrNull to fill the end radii and the sign of
 * A. Two flags, cleared on each pass, send an entity whose cast fails in one branch to a later
 * branch, so the order of the type branches matters.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Autodesk.Civil;
using Autodesk.Civil.DatabaseServices;

namespace PelsaTia
{
    public partial class exportHexML : Form
    {
        //-------------------------------------------------------------------
        //   Process Alignment Entities
        //-------------------------------------------------------------------
        private void readAlignmentEntities(Alignment alig, DataTable dataTableAchse)
        {
            // Set by the Spiral branch when an entity typed Spiral fails the AlignmentSpiral cast
            // but casts to AlignmentSCS. The SCS branch further down tests this flag, so that
            // branch must stay below the Spiral branch.
            bool blnSCSTrue = false;
            // Set by the SCS branch when the entity is not an AlignmentSCS but casts to
            // AlignmentSTS. The STS branch near the end of the loop body tests this flag alongside
            // its own entity types, so it must stay after the SCS branch.
            bool blnClothoidTrue = false;
            // Kept for every neighbour lookup: EntityAtId on this collection turns the integer ids
            // from FirstEntity, EntityBefore and EntityAfter into entity objects.
            AlignmentEntityCollection aleColl = alig.Entities;
            int firstEntity = 0;
            try
            {
                // If FirstEntity throws, firstEntity stays 0 and EntityAtId is still called with
                // 0. Only a null or a throw from that lookup leads to the placeholder row below.
                firstEntity = aleColl.FirstEntity;
            }
            catch (System.Exception ex)
            { }
            AlignmentEntity aleEntity = null;
            // Counts the top-level entities, starting at 1. Every row built from one entity gets
            // this value in column 0, including each sub-entity row of a compound entity, so
            // column 0 groups rows rather than numbering them uniquely.
            int aleEntityCounter = 0;
            try
            {
                // Any exception from the lookup is turned into a null entity, which routes the
                // method to the single placeholder row.
                aleEntity = aleColl.EntityAtId(firstEntity);
            }
            catch (System.Exception ex)
            {
                aleEntity = null;
            }



            // An alignment with no readable first entity still yields one row, so it is listed in
            // the table even without geometry.
            if (aleEntity == null)
            {
                // The 23 positions match the width of every other row. Only alignment name (12),
                // alignment length (13), site name (16) and starting station (20) are filled; the
                // geometry columns stay null.
                dataTableAchse.Rows.Add(null, null, null, null, null, null, null, null, null, null, null, null, alig.Name, alig.Length, null, null, alig.SiteName, null, null, null, alig.StartingStation, null, null);
                return;
            }

            // Each pass handles aleEntity, appends its rows, then moves to the entity whose id
            // EntityAfter gives. The type branches below are separate if statements rather than an
            // else-if chain, which is what lets the two flags send an entity into a later branch
            // during the same pass.
            while (aleEntity != null)
            {
                // Shows the wait cursor while entities are read; it is set again on every pass.
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                // Both flags are cleared for each entity, so a reroute decided for one entity
                // cannot carry over and push the next entity into the SCS or STS branch.
                blnSCSTrue = false;
                blnClothoidTrue = false;
                // Incremented before any row is built, so the first entity's rows carry 1 in
                // column 0.
                aleEntityCounter++;

                // Template for the entity's first output row. Column use, as the branches fill it:
                // 0 counter, 1 kind ("Line", "Arc" or "Spiral"), 2–3 start X/Y, 4–5 centre X/Y,
                // 6–7 end X/Y, 8 length, 9 direction, 10 signed arc radius, 11 signed spiral A, 12
                // alignment name, 13 alignment length, 14 radius toward the following element, 15
                // radius toward the preceding element (each a number, "INF" or "0"), 16 site name,
                // 18–19 PI or SPI point, 20 alignment starting station, 21 spiral definition, 22
                // the part's own start station. Column 17 is never set.
                object[] row = new object[] { aleEntityCounter, null, null, null, 0, 0, null, null, null, null, 0, 0, alig.Name, alig.Length, "0", "0", alig.SiteName, null, 0, 0, alig.StartingStation, "", null };

                //Line
                if (aleEntity.EntityType == AlignmentEntityType.Line)
                {
                    AlignmentLine aleLine = (AlignmentLine)aleEntity;
                    if (aleLine != null)
                    {
                        row[1] = "Line";
                        // Start and end points are copied as X/Y pairs into columns 2–3 and 6–7.
                        // This is the same placement every branch uses, so readers of the table
                        // can treat all rows alike.
                        row[2] = aleLine.StartPoint.X;
                        row[3] = aleLine.StartPoint.Y;
                        row[6] = aleLine.EndPoint.X;
                        row[7] = aleLine.EndPoint.Y;
                        row[8] = aleLine.Length;
                        // Column 22 holds this line's own start station, while column 20 repeats
                        // the alignment's starting station on every row.
                        row[22] = aleLine.StartStation;
                        // For a plain line, column 9 is converted from Direction as radians
                        // (×180/π) to degrees, minus 90, made positive, and then mirrored to 360
                        // minus that value when the line runs toward smaller Y. Example: Direction
                        // π/6 gives |30 − 90| = 60 with Y rising; Direction 5π/3 gives |300 − 90|
                        // = 210, and with Y falling, 360 − 210 = 150. Other branches copy
                        // StartDirection or Tangent.Direction unchanged.
                        double angle = Math.Abs(aleLine.Direction * 180 / Math.PI - 90);
                        if ((aleLine.EndPoint.Y - aleLine.StartPoint.Y) < 0)
                            angle = 360 - angle;
                        row[9] = angle;
                        // A plain line keeps the template values for the other columns: 0 in 4, 5,
                        // 10 and 11, "0" in 14 and 15, and an empty string in 21.
                        dataTableAchse.Rows.Add(row);
                    }
                }

                // Clothoid Spiral
                if (aleEntity.EntityType == AlignmentEntityType.Spiral)
                {
                    // Entities typed Spiral are first tried as AlignmentSpiral. If that cast
                    // fails, the catch tries AlignmentSCS. blnSCSTrue is set only when the SCS
                    // cast succeeds; if both casts fail, this entity adds no row in this branch.
                    AlignmentSpiral aleSpiral = null;
                    try
                    {
                        // An explicit reference cast throws InvalidCastException when the object
                        // is not of that type, so this try/catch works as a type test.
                        aleSpiral = (AlignmentSpiral)aleEntity;
                    }
                    catch (System.Exception ex)
                    {
                        AlignmentSCS aleSCS = null;
                        try
                        {
                            aleSCS = (AlignmentSCS)aleEntity;
                        }
                        catch (System.Exception ex2)
                        {
                            aleSCS = null;
                        }
                        if (aleSCS != null)
                        {
                            // Hands the entity to the SCS branch below. aleSpiral stays null, so
                            // this branch does not touch the row template, and the template is
                            // still untouched when that branch fills it.
                            blnSCSTrue = true;
                        }
                    }
                    // A row is built here only when the AlignmentSpiral cast succeeded; an entity
                    // passed on through blnSCSTrue skips this block.
                    if (aleSpiral != null)
                    {
                        row[1] = "Spiral";
                        row[2] = aleSpiral.StartPoint.X;
                        row[3] = aleSpiral.StartPoint.Y;
                        row[6] = aleSpiral.EndPoint.X;
                        row[7] = aleSpiral.EndPoint.Y;
                        row[8] = aleSpiral.Length;
                        // Spiral rows store StartDirection as returned, not in the degree form
                        // used for plain lines.
                        row[9] = aleSpiral.StartDirection;
                        row[18] = aleSpiral.SPIPoint.X;
                        row[19] = aleSpiral.SPIPoint.Y;
                        // Unsigned A to begin with; the neighbour checks further down may replace
                        // it with a signed value.
                        row[11] = aleSpiral.A;
                        row[22] = aleSpiral.StartStation;

                        // Any definition other than the five listed leaves column 21 at the
                        // template's empty string.
                        if (aleSpiral.SpiralDefinition == SpiralType.Clothoid)
                        {
                            row[21] = "clothoid";
                        }
                        else if (aleSpiral.SpiralDefinition == SpiralType.Bloss)
                        {
                            row[21] = "bloss";
                        }
                        else if (aleSpiral.SpiralDefinition == SpiralType.SineHalfWaveDiminishTangent)
                        {
                            row[21] = "SineHalfWave";
                        }
                        else if (aleSpiral.SpiralDefinition == SpiralType.Sinusoidal)
                        {
                            row[21] = "Sinusoidal";
                        }
                        else if (aleSpiral.SpiralDefinition == SpiralType.BiQuadratic)
                        {
                            row[21] = "BiQuadratic";
                        }


                        // Column 14 comes from the following entity. It is "INF" after a line,
                        // after another spiral, or when EntityAfter throws; it is the spiral's
                        // RadiusOut when an arc follows; any other following type leaves the
                        // template's "0".
                        int idAfter = 0;
                        bool blnException = false;
                        try
                        {
                            // A throw here is read as "no following entity". aleEntityAfter then
                            // stays null, and the sign logic further down checks for that.
                            idAfter = aleEntity.EntityAfter;
                        }
                        catch (System.Exception ex)
                        {
                            blnException = true;
                            // Gives the same value a following line would give.
                            row[14] = "INF";
                        }
                        AlignmentEntity aleEntityAfter = null;
                        if (!blnException)
                        {
                            aleEntityAfter = aleColl.EntityAtId(idAfter);

                            // A following entity of a compound type matches none of these three
                            // tests, so column 14 keeps the template "0".
                            if (aleEntityAfter.EntityType == AlignmentEntityType.Line)
                            {
                                row[14] = "INF";
                            }
                            else if (aleEntityAfter.EntityType == AlignmentEntityType.Arc)
                            {
                                AlignmentArc aleArcNext = (AlignmentArc)aleEntityAfter;
                                // The value written is the spiral's own RadiusOut, not a radius
                                // read from the following arc.
                                row[14] = aleSpiral.RadiusOut;
                            }
                            else if (aleEntityAfter.EntityType == AlignmentEntityType.Spiral)
                            {
                                row[14] = "INF";
                            }
                        }
                        // Column 15 mirrors column 14 for the preceding entity. It is "INF" at the
                        // alignment start, after a line or after a spiral; it is RadiusIn after an
                        // arc; for any other preceding type, such as a compound entity, it is the
                        // integer 0 rather than the string "0".
                        AlignmentEntity aleEntityBefore = EntityBeforeOrNull(aleColl, aleEntity);
                        if (aleEntityBefore == null || aleEntityBefore.EntityType == AlignmentEntityType.Line)
                        {
                            row[15] = "INF";
                        }
                        else if (aleEntityBefore.EntityType == AlignmentEntityType.Arc)
                        {
                            AlignmentArc aleArcBefore = (AlignmentArc)aleEntityBefore;
                            // As with column 14, the spiral's own RadiusIn is used rather than the
                            // arc's Radius.
                            row[15] = aleSpiral.RadiusIn;
                        }
                        else if (aleEntityBefore.EntityType == AlignmentEntityType.Spiral)
                        {
                            row[15] = "INF";
                        }
                        else { row[15] = 0; }

                        // The sign of A in column 11 follows the turning of an adjacent arc: A for
                        // a clockwise arc, −A for a counter-clockwise one. The preceding arc
                        // decides when a spiral or a line follows. The following arc decides when
                        // it comes after a spiral, a line, nothing, or another arc. Other
                        // neighbour pairs, such as line–line or spiral–spiral, keep the unsigned
                        // A. With no following entity, only a counter-clockwise preceding arc
                        // negates A. Example: A = 120 between a line and a counter-clockwise arc
                        // gives −120.
                        if (aleEntityAfter != null)
                        {
                            // Arc before and spiral after: the preceding arc's direction sets the
                            // sign.
                            if (aleEntityAfter.EntityType == AlignmentEntityType.Spiral && aleEntityBefore != null && aleEntityBefore.EntityType == AlignmentEntityType.Arc)
                            {
                                AlignmentArc aleEntityBeforeArc = (AlignmentArc)aleEntityBefore;
                                if (aleEntityBeforeArc.Clockwise == true)
                                {
                                    row[11] = aleSpiral.A;
                                }
                                else
                                {
                                    row[11] = (aleSpiral.A) * (-1);
                                }
                            }
                            else if (aleEntityAfter.EntityType == AlignmentEntityType.Arc && aleEntityBefore != null && aleEntityBefore.EntityType == AlignmentEntityType.Spiral)
                            {
                                // Spiral before and arc after: the following arc's direction sets
                                // the sign.
                                AlignmentArc aleEntityNextArc = (AlignmentArc)aleEntityAfter;
                                if (aleEntityNextArc.Clockwise == true)
                                {
                                    row[11] = aleSpiral.A;
                                }
                                else
                                {
                                    row[11] = (aleSpiral.A) * (-1);
                                }

                            }
                            else if (aleEntityAfter.EntityType == AlignmentEntityType.Arc && (aleEntityBefore == null || aleEntityBefore.EntityType == AlignmentEntityType.Line))
                            {
                                // Start of the alignment or a line before, and arc after: the
                                // following arc's direction sets the sign.
                                AlignmentArc aleEntityNextArc = (AlignmentArc)aleEntityAfter;
                                if (aleEntityNextArc.Clockwise == true)
                                {
                                    row[11] = aleSpiral.A;
                                }
                                else
                                {
                                    row[11] = (aleSpiral.A) * (-1);
                                }
                            }
                            else if (aleEntityAfter.EntityType == AlignmentEntityType.Line && aleEntityBefore != null && aleEntityBefore.EntityType == AlignmentEntityType.Arc)
                            {
                                // Arc before and line after: the preceding arc's direction sets
                                // the sign, just as it does when a spiral follows.
                                AlignmentArc aleEntityBeforeArc = (AlignmentArc)aleEntityBefore;
                                if (aleEntityBeforeArc.Clockwise == true)
                                {
                                    row[11] = aleSpiral.A;
                                }
                                else
                                {
                                    row[11] = (aleSpiral.A) * (-1);
                                }
                            }
                            else if (aleEntityAfter.EntityType == AlignmentEntityType.Arc && aleEntityBefore != null && aleEntityBefore.EntityType == AlignmentEntityType.Arc)
                            {
                                // Arcs on both sides: the following arc wins, so the preceding
                                // arc's direction is ignored here.
                                AlignmentArc aleEntityNextArc = (AlignmentArc)aleEntityAfter;
                                if (aleEntityNextArc.Clockwise == true)
                                {
                                    row[11] = aleSpiral.A;
                                }
                                else
                                {
                                    row[11] = (aleSpiral.A) * (-1);
                                }
                            }
                        }
                        else if (aleEntityBefore != null && aleEntityBefore.EntityType == AlignmentEntityType.Arc && ((AlignmentArc)aleEntityBefore).Clockwise == false)
                        {
                            row[11] = (aleSpiral.A) * (-1); // none after the alignment's last entity: as a line
                        }
                        // Exactly one row per plain spiral that cast successfully, added after all
                        // of its columns are final.
                        dataTableAchse.Rows.Add(row);
                    }
                }

                // Arc
                if (aleEntity.EntityType == AlignmentEntityType.Arc)
                {
                    // Arc branch. The arc's own geometry fills the template, including the centre
                    // and PI columns that line rows leave at 0.
                    AlignmentArc aleArc = (AlignmentArc)aleEntity;
                    if (aleArc != null)
                    {
                        row[1] = "Arc";
                        row[2] = aleArc.StartPoint.X;
                        row[3] = aleArc.StartPoint.Y;
                        row[6] = aleArc.EndPoint.X;
                        row[7] = aleArc.EndPoint.Y;
                        row[8] = aleArc.Length;
                        // Column 10 carries the turning direction in the sign of the radius:
                        // clockwise arcs keep Radius, counter-clockwise arcs store −Radius. For
                        // example, a radius of 250 turning counter-clockwise is written as −250.
                        // Every arc row in this method follows the same rule.
                        row[9] = aleArc.StartDirection;
                        if (aleArc.Clockwise == true)
                        {

                            row[10] = aleArc.Radius;
                        }
                        else
                        {
                            row[10] = (aleArc.Radius) * (-1);
                        }
                        // Column 22 holds the arc's own start station, which orders it along the
                        // alignment.
                        row[22] = aleArc.StartStation;
                        // Only arc rows fill the centre columns 4 and 5. Spiral and line rows keep
                        // 0 or null there.
                        row[4] = aleArc.CenterPoint.X;
                        row[5] = aleArc.CenterPoint.Y;

                        // The PI of a simple arc comes from pointOfIntersection, which is given
                        // both end points together with their directions. Arc parts of compound
                        // entities read Arc.PIPoint instead.
                        pointOfIntersection(aleArc.StartPoint.X, aleArc.StartPoint.Y, aleArc.StartDirection, aleArc.EndPoint.X, aleArc.EndPoint.Y, aleArc.EndDirection, out double xPIPoint, out double yPIPoint);
                        row[18] = xPIPoint;
                        row[19] = yPIPoint;
                        // A plain arc leaves column 11 at 0 and columns 14 and 15 at "0", because
                        // these columns are only meaningful for spirals.
                        dataTableAchse.Rows.Add(row);
                    }
                }

                // Clothoid Spiral Curve Spiral Curve
                if (aleEntity.EntityType == AlignmentEntityType.SpiralCurveSpiral || aleEntity.EntityType == AlignmentEntityType.SpiralCurve || aleEntity.EntityType == AlignmentEntityType.SpiralSpiral || aleEntity.EntityType == AlignmentEntityType.CurveSpiral || blnSCSTrue == true)
                {

                    // Compound entities of these four types, and Spiral entities passed on through
                    // blnSCSTrue, are read as AlignmentSCS. If that cast throws, an AlignmentSTS
                    // cast is tried. On success, blnClothoidTrue sends the entity to the STS
                    // branch later in this pass, with the row template still untouched.
                    AlignmentSCS aleSCS = null;
                    AlignmentSTS aleSTS = null;
                    try
                    {
                        // Same try-cast pattern as in the Spiral branch; on failure aleSCS becomes
                        // null and the STS attempt below runs.
                        aleSCS = (AlignmentSCS)aleEntity;
                    }
                    catch (System.Exception ex)
                    {
                        aleSCS = null;
                    }

                    if (aleSCS == null)
                    {
                        try
                        {
                            aleSTS = (AlignmentSTS)aleEntity;
                        }
                        catch (System.Exception ex)
                        {
                            aleSTS = null;
                        }
                        if (aleSTS != null)
                        {
                            // Only sets the flag; this branch writes nothing for an STS entity,
                            // because the STS branch fills all of its rows.
                            blnClothoidTrue = true;
                        }
                    }

                    // SCS Part
                    if (aleSCS != null)
                    {
                        // Each part (incoming spiral, arc, outgoing spiral) sits in its own try
                        // with an empty catch. A part whose properties throw adds no row, and the
                        // next part is still tried. A zero-length part is skipped by its Length
                        // check.
                        try
                        {
                            if (aleSCS.SpiralIn.Length != 0)
                            {

                                // The incoming spiral is written into the template row, so it is
                                // the first row appended for this entity.
                                row[1] = "Spiral";
                                row[2] = aleSCS.SpiralIn.StartPoint.X;
                                row[3] = aleSCS.SpiralIn.StartPoint.Y;
                                row[6] = aleSCS.SpiralIn.EndPoint.X;
                                row[7] = aleSCS.SpiralIn.EndPoint.Y;
                                row[8] = aleSCS.SpiralIn.Length;
                                row[9] = aleSCS.SpiralIn.StartDirection;
                                row[11] = aleSCS.SpiralIn.A;
                                // Preset to 0; the arc check below replaces it with the arc radius
                                // or "INF".
                                row[14] = 0;
                                row[22] = aleSCS.SpiralIn.StartStation;


                                if (aleSCS.SpiralIn.SpiralDefinition == SpiralType.Clothoid)
                                {
                                    row[21] = "clothoid";
                                }
                                else if (aleSCS.SpiralIn.SpiralDefinition == SpiralType.Bloss)
                                {
                                    row[21] = "bloss";
                                }
                                else if (aleSCS.SpiralIn.SpiralDefinition == SpiralType.SineHalfWaveDiminishTangent)
                                {
                                    row[21] = "SineHalfWave";
                                }
                                else if (aleSCS.SpiralIn.SpiralDefinition == SpiralType.Sinusoidal)
                                {
                                    row[21] = "Sinusoidal";
                                }
                                else if (aleSCS.SpiralIn.SpiralDefinition == SpiralType.BiQuadratic)
                                {
                                    row[21] = "BiQuadratic";
                                }
                                // SPI point of the spiral, stored where arc rows keep their PI
                                // point.
                                row[18] = aleSCS.SpiralIn.SPIPoint.X;
                                row[19] = aleSCS.SpiralIn.SPIPoint.Y;

                                // Column 14 is the compound's own arc radius when that arc has
                                // length, and "INF" when it has none. If reading Arc throws, the
                                // following entity decides instead: "INF" for none or a line, the
                                // spiral's RadiusOut for an arc, and 0 for a spiral or any other
                                // type.
                                try
                                {
                                    if (aleSCS.Arc.Length != 0) { row[14] = aleSCS.Arc.Radius; }
                                    else { row[14] = "INF"; }
                                }
                                catch (System.Exception ex2)
                                {
                                    AlignmentEntity aleEntityAfter = EntityAfterOrNull(aleColl, aleEntity);
                                    if (aleEntityAfter == null || aleEntityAfter.EntityType == AlignmentEntityType.Line)
                                    {
                                        row[14] = "INF";
                                    }
                                    else if (aleEntityAfter.EntityType == AlignmentEntityType.Arc)
                                    {
                                        AlignmentArc aleArcNext = (AlignmentArc)aleEntityAfter;
                                        row[14] = aleSCS.SpiralIn.RadiusOut;
                                    }
                                    else if (aleEntityAfter.EntityType == AlignmentEntityType.Spiral)
                                    {
                                        // Written as the integer 0 here, unlike the string "0" of
                                        // the template.
                                        row[14] = 0;
                                    }
                                    else
                                    {
                                        row[14] = 0;
                                    }
                                }

                                // Column 15 comes from the preceding entity, by the same rule as a
                                // plain spiral: "INF" for none, a line or a spiral; RadiusIn after
                                // an arc; 0 for any other type.
                                AlignmentEntity aleEntityBefore = EntityBeforeOrNull(aleColl, aleEntity);
                                if (aleEntityBefore == null || aleEntityBefore.EntityType == AlignmentEntityType.Line)
                                {
                                    row[15] = "INF";
                                }
                                else if (aleEntityBefore.EntityType == AlignmentEntityType.Arc)
                                {
                                    AlignmentArc aleArcBefore = (AlignmentArc)aleEntityBefore;
                                    row[15] = aleSCS.SpiralIn.RadiusIn;
                                }
                                else if (aleEntityBefore.EntityType == AlignmentEntityType.Spiral)
                                {
                                    row[15] = "INF";
                                }
                                else
                                {
                                    row[15] = 0;
                                }

                                // The sign of A comes from the compound's own arc when that arc
                                // has length; a zero-length arc leaves A unsigned. When Arc
                                // throws, the following entity is used instead: a line, a spiral
                                // or nothing gives +A, and an arc gives A signed by its direction.
                                try
                                {
                                    if (aleSCS.Arc.Length != 0)
                                    {
                                        if (aleSCS.Arc.Clockwise == true)
                                        {
                                            row[11] = aleSCS.SpiralIn.A;
                                        }
                                        else
                                        {
                                            row[11] = (aleSCS.SpiralIn.A) * (-1);
                                        }
                                    }
                                }
                                catch (System.Exception ex2)
                                {
                                    AlignmentEntity aleEntityAfter = EntityAfterOrNull(aleColl, aleEntity);
                                    if (aleEntityAfter == null || aleEntityAfter.EntityType == AlignmentEntityType.Line)
                                    {
                                        row[11] = aleSCS.SpiralIn.A;
                                    }
                                    else if (aleEntityAfter.EntityType == AlignmentEntityType.Arc)
                                    {
                                        AlignmentArc aleArcNext = (AlignmentArc)aleEntityAfter;
                                        // Overwrites column 14 with the following arc's Radius.
                                        // This replaces the RadiusOut written by the earlier
                                        // catch, which ran for the same failed Arc read.
                                        row[14] = aleArcNext.Radius;

                                        if (aleArcNext.Clockwise == true)
                                        {
                                            row[11] = aleSCS.SpiralIn.A;
                                        }
                                        else
                                        {
                                            row[11] = aleSCS.SpiralIn.A * (-1);
                                        }
                                    }
                                    else if (aleEntityAfter.EntityType == AlignmentEntityType.Spiral)
                                    {
                                        // A following spiral leaves A unsigned.
                                        row[11] = aleSCS.SpiralIn.A;
                                    }


                                }
                                // Appended after both fallbacks, so this row's columns 11 and 14
                                // reflect whichever path ran.
                                dataTableAchse.Rows.Add(row);

                            }
                        }

                        catch (System.Exception ex)
                        {

                        }

                        // Runs whether or not the incoming spiral row was added. Its own try keeps
                        // a failing Arc read from stopping the outgoing spiral below.
                        try
                        {
                            if (aleSCS.Arc.Length != 0)
                            {
                                // A new 23-slot array filled from scratch with the template's
                                // defaults and then the arc's geometry. Column 11 stays 0 because
                                // A applies only to spirals, and column 17 stays null as in every
                                // row.
                                object[] arcRow = new object[23];
                                arcRow[4] = 0;
                                arcRow[5] = 0;
                                arcRow[10] = 0;
                                arcRow[11] = 0;
                                arcRow[12] = alig.Name;
                                arcRow[13] = alig.Length;
                                arcRow[14] = "0";
                                arcRow[15] = "0";
                                // The PI is read from Arc.PIPoint here; only the plain Arc branch
                                // computes it through pointOfIntersection.
                                arcRow[18] = aleSCS.Arc.PIPoint.X;
                                arcRow[19] = aleSCS.Arc.PIPoint.Y;
                                arcRow[16] = alig.SiteName;
                                arcRow[20] = alig.StartingStation;
                                arcRow[21] = "";
                                arcRow[0] = aleEntityCounter;

                                arcRow[1] = "Arc";
                                arcRow[2] = aleSCS.Arc.StartPoint.X;
                                arcRow[3] = aleSCS.Arc.StartPoint.Y;
                                arcRow[6] = aleSCS.Arc.EndPoint.X;
                                arcRow[7] = aleSCS.Arc.EndPoint.Y;
                                arcRow[8] = aleSCS.Arc.Length;
                                arcRow[9] = aleSCS.Arc.StartDirection;
                                if (aleSCS.Arc.Clockwise == true)
                                {

                                    arcRow[10] = aleSCS.Arc.Radius;
                                }
                                else
                                {
                                    arcRow[10] = (aleSCS.Arc.Radius) * (-1);
                                }
                                arcRow[22] = aleSCS.Arc.StartStation;
                                arcRow[4] = aleSCS.Arc.CenterPoint.X;
                                arcRow[5] = aleSCS.Arc.CenterPoint.Y;
                                // The arc row is appended after the incoming spiral row, so the
                                // table lists the parts in the order incoming spiral, arc,
                                // outgoing spiral.
                                dataTableAchse.Rows.Add(arcRow);



                            }
                        }
                        catch (System.Exception ex)
                        {

                        }
                        try
                        {
                            // Outgoing spiral. Column 11 starts as unsigned A through the
                            // initializer. Column 14 comes from the following entity: "INF" for
                            // none, a line or a spiral, the following arc's Radius when an arc
                            // follows, and the preset "0" for any other type.
                            if (aleSCS.SpiralOut.Length != 0)
                            {

                                object[] spiralOutRow = new object[] { aleEntityCounter, null, null, null, 0, 0, null, null, null, null, 0, aleSCS.SpiralOut.A, alig.Name, alig.Length, "0", "0", alig.SiteName, null, 0, 0, alig.StartingStation, "", null };

                                spiralOutRow[1] = "Spiral";
                                spiralOutRow[2] = aleSCS.SpiralOut.StartPoint.X;
                                spiralOutRow[3] = aleSCS.SpiralOut.StartPoint.Y;
                                spiralOutRow[6] = aleSCS.SpiralOut.EndPoint.X;
                                spiralOutRow[7] = aleSCS.SpiralOut.EndPoint.Y;
                                spiralOutRow[8] = aleSCS.SpiralOut.Length;
                                spiralOutRow[9] = aleSCS.SpiralOut.StartDirection;
                                spiralOutRow[22] = aleSCS.SpiralOut.StartStation;

                                if (aleSCS.SpiralOut.SpiralDefinition == SpiralType.Clothoid)
                                {
                                    spiralOutRow[21] = "clothoid";
                                }
                                else if (aleSCS.SpiralOut.SpiralDefinition == SpiralType.Bloss)
                                {
                                    spiralOutRow[21] = "bloss";
                                }
                                else if (aleSCS.SpiralOut.SpiralDefinition == SpiralType.SineHalfWaveDiminishTangent)
                                {
                                    spiralOutRow[21] = "SineHalfWave";
                                }
                                else if (aleSCS.SpiralOut.SpiralDefinition == SpiralType.Sinusoidal)
                                {
                                    spiralOutRow[21] = "Sinusoidal";
                                }
                                else if (aleSCS.SpiralOut.SpiralDefinition == SpiralType.BiQuadratic)
                                {
                                    spiralOutRow[21] = "BiQuadratic";
                                }
                                spiralOutRow[18] = aleSCS.SpiralOut.SPIPoint.X;
                                spiralOutRow[19] = aleSCS.SpiralOut.SPIPoint.Y;

                                // The following entity is looked up afresh for each part. The
                                // helper turns a missing neighbour into null, so no try is needed
                                // here.
                                AlignmentEntity aleEntityAfter = EntityAfterOrNull(aleColl, aleEntity);
                                if (aleEntityAfter == null || aleEntityAfter.EntityType == AlignmentEntityType.Line)
                                {
                                    spiralOutRow[14] = "INF";
                                }
                                else if (aleEntityAfter.EntityType == AlignmentEntityType.Arc)
                                {
                                    AlignmentArc aleArcNext = (AlignmentArc)aleEntityAfter;
                                    spiralOutRow[14] = aleArcNext.Radius;
                                }
                                else if (aleEntityAfter.EntityType == AlignmentEntityType.Spiral)
                                {
                                    spiralOutRow[14] = "INF";
                                }

                                // With a readable arc, column 15 is the spiral's RadiusIn when the
                                // arc has length (otherwise "INF"), and A is signed by the arc's
                                // direction. If Arc throws, the preceding entity supplies both: a
                                // preceding arc gives its Radius and its turning sign; none, a
                                // line or a spiral gives "INF" and leaves A unsigned; any other
                                // type gives 0.
                                try
                                {
                                    if (aleSCS.Arc.Length != 0)
                                    {
                                        spiralOutRow[15] = aleSCS.SpiralOut.RadiusIn;
                                    }
                                    else
                                    { spiralOutRow[15] = "INF"; }

                                    if (aleSCS.Arc.Length != 0)
                                    {
                                        if (aleSCS.Arc.Clockwise == true)
                                        {
                                            spiralOutRow[11] = aleSCS.SpiralOut.A;
                                        }
                                        else
                                        {
                                            spiralOutRow[11] = (aleSCS.SpiralOut.A) * (-1);
                                        }
                                    }
                                }
                                catch (System.Exception ex2)
                                {
                                    AlignmentEntity aleEntityBefore = EntityBeforeOrNull(aleColl, aleEntity);
                                    if (aleEntityBefore == null || aleEntityBefore.EntityType == AlignmentEntityType.Line)
                                    {
                                        spiralOutRow[15] = "INF";
                                    }
                                    else if (aleEntityBefore.EntityType == AlignmentEntityType.Arc)
                                    {
                                        AlignmentArc aleArcBefore = (AlignmentArc)aleEntityBefore;
                                        // Here the preceding arc's own Radius is used, not the
                                        // spiral's RadiusIn.
                                        spiralOutRow[15] = aleArcBefore.Radius;

                                        if (aleArcBefore.Clockwise == true)
                                        {
                                            spiralOutRow[11] = aleSCS.SpiralOut.A;
                                        }
                                        else
                                        {
                                            spiralOutRow[11] = aleSCS.SpiralOut.A * (-1);
                                        }
                                    }
                                    else if (aleEntityBefore.EntityType == AlignmentEntityType.Spiral)
                                    {
                                        spiralOutRow[15] = "INF";
                                    }
                                    else
                                    {
                                        spiralOutRow[15] = 0;
                                    }
                                }
                                // Added last, after the arc row, to keep the parts in order along
                                // the alignment.
                                dataTableAchse.Rows.Add(spiralOutRow);

                            }
                        }
                        catch (System.Exception ex)
                        {
                        }
                    }


                }

                // Scurve
                if (aleEntity.EntityType == AlignmentEntityType.SpiralSpiralCurveSpiralSpiral || aleEntity.EntityType == AlignmentEntityType.SpiralSpiralCurve)
                {
                    // SSCSS entities, and SpiralSpiralCurve entities cast to the same type, give
                    // up to five rows in the order Spiral1, Spiral2, arc, Spiral3, Spiral4. Each
                    // part has its own try, so a part whose properties throw, or whose length is
                    // zero, is left out without stopping the rest. A failed cast adds no row.
                    AlignmentSSCSS aleSCurve = null;
                    try
                    {
                        aleSCurve = (AlignmentSSCSS)aleEntity;
                    }
                    catch (System.Exception ex)
                    {
                        aleSCurve = null;
                    }

                    // Spiral 1
                    if (aleSCurve != null)
                    {
                        try
                        {
                            // Spiral1 goes into the template row and is the first row appended for
                            // this entity.
                            if (aleSCurve.Spiral1.Length != 0)
                            {
                                row[1] = "Spiral";
                                row[2] = aleSCurve.Spiral1.StartPoint.X;
                                row[3] = aleSCurve.Spiral1.StartPoint.Y;
                                row[6] = aleSCurve.Spiral1.EndPoint.X;
                                row[7] = aleSCurve.Spiral1.EndPoint.Y;
                                row[8] = aleSCurve.Spiral1.Length;
                                row[9] = aleSCurve.Spiral1.StartDirection;
                                row[11] = aleSCurve.Spiral1.A;
                                // Preset to 0; it becomes "INF" at the end of this block only when
                                // Spiral2 has length.
                                row[14] = 0;
                                row[22] = aleSCurve.Spiral1.StartStation;



                                if (aleSCurve.Spiral1.SpiralDefinition == SpiralType.Clothoid)
                                {
                                    row[21] = "clothoid";
                                }
                                else if (aleSCurve.Spiral1.SpiralDefinition == SpiralType.Bloss)
                                {
                                    row[21] = "bloss";
                                }
                                else if (aleSCurve.Spiral1.SpiralDefinition == SpiralType.SineHalfWaveDiminishTangent)
                                {
                                    row[21] = "SineHalfWave";
                                }
                                else if (aleSCurve.Spiral1.SpiralDefinition == SpiralType.Sinusoidal)
                                {
                                    row[21] = "Sinusoidal";
                                }
                                else if (aleSCurve.Spiral1.SpiralDefinition == SpiralType.BiQuadratic)
                                {
                                    row[21] = "BiQuadratic";
                                }
                                row[18] = aleSCurve.Spiral1.SPIPoint.X;
                                row[19] = aleSCurve.Spiral1.SPIPoint.Y;


                                // Column 15 comes from the preceding entity. When that entity is
                                // an arc, it also signs Spiral1's A by that arc's direction;
                                // without a preceding arc, A stays unsigned. A preceding arc gives
                                // the spiral's RadiusIn, as in the plain spiral case.
                                AlignmentEntity aleEntityBefore = EntityBeforeOrNull(aleColl, aleEntity);
                                if (aleEntityBefore == null || aleEntityBefore.EntityType == AlignmentEntityType.Line)
                                {
                                    row[15] = "INF";
                                }
                                else if (aleEntityBefore.EntityType == AlignmentEntityType.Arc)
                                {
                                    AlignmentArc aleArcBefore = (AlignmentArc)aleEntityBefore;
                                    row[15] = aleSCurve.Spiral1.RadiusIn;

                                    if (aleArcBefore.Clockwise == true)
                                    {
                                        row[11] = aleSCurve.Spiral1.A;
                                    }
                                    else
                                    {
                                        row[11] = (aleSCurve.Spiral1.A) * (-1);
                                    }
                                }
                                else if (aleEntityBefore.EntityType == AlignmentEntityType.Spiral)
                                {
                                    row[15] = "INF";
                                }
                                else
                                {
                                    row[15] = 0;
                                }

                                // Spiral1's column 14 is "INF" when Spiral2 exists. With a
                                // zero-length Spiral2, it keeps the 0 set above.
                                if (aleSCurve.Spiral2.Length != 0) { row[14] = "INF"; }
                                dataTableAchse.Rows.Add(row);

                            }
                        }
                        catch (System.Exception ex)
                        {
                        }
                        // Spiral 2
                        try
                        {
                            if (aleSCurve.Spiral2.Length != 0)
                            {

                                // Spiral2 is built on a bare 23-slot array rather than the
                                // template. Columns 4, 5, 10 and 17 therefore stay null here, and
                                // so does column 15 when Spiral1 has no length.
                                object[] spiral2Row = new object[23];
                                spiral2Row[0] = aleEntityCounter;
                                spiral2Row[12] = alig.Name;
                                spiral2Row[13] = alig.Length;
                                spiral2Row[16] = alig.SiteName;
                                spiral2Row[20] = alig.StartingStation;
                                spiral2Row[1] = "Spiral";
                                spiral2Row[2] = aleSCurve.Spiral2.StartPoint.X;
                                spiral2Row[3] = aleSCurve.Spiral2.StartPoint.Y;
                                spiral2Row[6] = aleSCurve.Spiral2.EndPoint.X;
                                spiral2Row[7] = aleSCurve.Spiral2.EndPoint.Y;
                                spiral2Row[8] = aleSCurve.Spiral2.Length;
                                spiral2Row[9] = aleSCurve.Spiral2.StartDirection;
                                spiral2Row[11] = aleSCurve.Spiral2.A;
                                // Spiral2's A is signed by the compound's own arc, negated when
                                // that arc runs counter-clockwise. If reading Arc throws at this
                                // point, the surrounding catch drops the whole Spiral2 row.
                                if (aleSCurve.Arc.Clockwise == false) { spiral2Row[11] = (aleSCurve.Spiral2.A) * (-1); }
                                spiral2Row[14] = 0;
                                spiral2Row[22] = aleSCurve.Spiral2.StartStation;

                                if (aleSCurve.Spiral2.SpiralDefinition == SpiralType.Clothoid)
                                {
                                    spiral2Row[21] = "clothoid";
                                }
                                else if (aleSCurve.Spiral2.SpiralDefinition == SpiralType.Bloss)
                                {
                                    spiral2Row[21] = "bloss";
                                }
                                else if (aleSCurve.Spiral2.SpiralDefinition == SpiralType.SineHalfWaveDiminishTangent)
                                {
                                    spiral2Row[21] = "SineHalfWave";
                                }
                                else if (aleSCurve.Spiral2.SpiralDefinition == SpiralType.Sinusoidal)
                                {
                                    spiral2Row[21] = "Sinusoidal";
                                }
                                else if (aleSCurve.Spiral2.SpiralDefinition == SpiralType.BiQuadratic)
                                {
                                    spiral2Row[21] = "BiQuadratic";
                                }
                                spiral2Row[18] = aleSCurve.Spiral2.SPIPoint.X;
                                spiral2Row[19] = aleSCurve.Spiral2.SPIPoint.Y;

                                // Column 15 is "INF" when Spiral1 has length and is otherwise left
                                // null. Column 14 is Spiral2's RadiusOut when the arc has length
                                // and otherwise stays 0.
                                if (aleSCurve.Spiral1.Length != 0) { spiral2Row[15] = "INF"; }

                                if (aleSCurve.Arc.Length != 0) { spiral2Row[14] = aleSCurve.Spiral2.RadiusOut; }
                                // Added before the arc row, so Spiral2 comes right after Spiral1
                                // in the table.
                                dataTableAchse.Rows.Add(spiral2Row);

                            }
                        }
                        catch (System.Exception ex)
                        {
                        }
                        try
                        {
                            // The arc row sits between Spiral2 and Spiral3. Its PI comes from
                            // Arc.PIPoint, its centre from Arc.CenterPoint, and its signed radius
                            // goes to column 10.
                            if (aleSCurve.Arc.Length != 0)
                            {
                                object[] arcRow = new object[23];
                                arcRow[0] = aleEntityCounter;
                                arcRow[4] = 0;
                                arcRow[5] = 0;
                                arcRow[10] = 0;
                                arcRow[11] = 0;
                                arcRow[12] = alig.Name;
                                arcRow[13] = alig.Length;
                                arcRow[14] = "0";
                                arcRow[15] = "0";
                                arcRow[18] = aleSCurve.Arc.PIPoint.X;
                                arcRow[19] = aleSCurve.Arc.PIPoint.Y;
                                arcRow[16] = alig.SiteName;
                                arcRow[20] = alig.StartingStation;
                                arcRow[21] = "";

                                arcRow[1] = "Arc";
                                arcRow[2] = aleSCurve.Arc.StartPoint.X;
                                arcRow[3] = aleSCurve.Arc.StartPoint.Y;
                                arcRow[6] = aleSCurve.Arc.EndPoint.X;
                                arcRow[7] = aleSCurve.Arc.EndPoint.Y;
                                arcRow[8] = aleSCurve.Arc.Length;
                                arcRow[9] = aleSCurve.Arc.StartDirection;
                                arcRow[22] = aleSCurve.Arc.StartStation;
                                if (aleSCurve.Arc.Clockwise == true)
                                {
                                    arcRow[10] = aleSCurve.Arc.Radius;
                                }
                                else
                                {
                                    arcRow[10] = (aleSCurve.Arc.Radius) * (-1);
                                }

                                arcRow[4] = aleSCurve.Arc.CenterPoint.X;
                                arcRow[5] = aleSCurve.Arc.CenterPoint.Y;
                                dataTableAchse.Rows.Add(arcRow);



                            }
                        }
                        catch (System.Exception ex)
                        {

                        }
                        try
                        {
                            if (aleSCurve.Spiral3.Length != 0)
                            {

                                // Spiral3 mirrors Spiral2 on the far side of the arc. A is signed
                                // by the arc's direction, column 15 is its RadiusIn when the arc
                                // has length, and column 14 becomes "INF" when Spiral4 exists. A
                                // throw while reading Arc drops this row.
                                object[] spiral3Row = new object[23];
                                spiral3Row[0] = aleEntityCounter;
                                spiral3Row[12] = alig.Name;
                                spiral3Row[13] = alig.Length;
                                spiral3Row[16] = alig.SiteName;
                                spiral3Row[20] = alig.StartingStation;
                                spiral3Row[1] = "Spiral";
                                spiral3Row[2] = aleSCurve.Spiral3.StartPoint.X;
                                spiral3Row[3] = aleSCurve.Spiral3.StartPoint.Y;
                                spiral3Row[6] = aleSCurve.Spiral3.EndPoint.X;
                                spiral3Row[7] = aleSCurve.Spiral3.EndPoint.Y;
                                spiral3Row[8] = aleSCurve.Spiral3.Length;
                                spiral3Row[9] = aleSCurve.Spiral3.StartDirection;
                                spiral3Row[11] = aleSCurve.Spiral3.A;
                                if (aleSCurve.Arc.Clockwise == false) { spiral3Row[11] = (aleSCurve.Spiral3.A) * (-1); }
                                spiral3Row[14] = 0;
                                spiral3Row[22] = aleSCurve.Spiral3.StartStation;

                                if (aleSCurve.Spiral3.SpiralDefinition == SpiralType.Clothoid)
                                {
                                    spiral3Row[21] = "clothoid";
                                }
                                else if (aleSCurve.Spiral3.SpiralDefinition == SpiralType.Bloss)
                                {
                                    spiral3Row[21] = "bloss";
                                }
                                else if (aleSCurve.Spiral3.SpiralDefinition == SpiralType.SineHalfWaveDiminishTangent)
                                {
                                    spiral3Row[21] = "SineHalfWave";
                                }
                                else if (aleSCurve.Spiral3.SpiralDefinition == SpiralType.Sinusoidal)
                                {
                                    spiral3Row[21] = "Sinusoidal";
                                }
                                else if (aleSCurve.Spiral3.SpiralDefinition == SpiralType.BiQuadratic)
                                {
                                    spiral3Row[21] = "BiQuadratic";
                                }
                                spiral3Row[18] = aleSCurve.Spiral3.SPIPoint.X;
                                spiral3Row[19] = aleSCurve.Spiral3.SPIPoint.Y;

                                // With a zero-length Spiral4, column 14 keeps the 0 preset above.
                                if (aleSCurve.Spiral4.Length != 0) { spiral3Row[14] = "INF"; }

                                // A zero-length arc leaves column 15 null, because this array has
                                // no template default.
                                if (aleSCurve.Arc.Length != 0) { spiral3Row[15] = aleSCurve.Spiral3.RadiusIn; }
                                dataTableAchse.Rows.Add(spiral3Row);

                            }
                        }
                        catch (System.Exception ex)
                        {

                        }
                        try
                        {
                            if (aleSCurve.Spiral4.Length != 0)
                            {

                                // Spiral4 ends the compound. Column 15 is "INF" when Spiral3
                                // exists. Column 14 comes from the following entity. A is negated
                                // only when that following entity is a counter-clockwise arc;
                                // otherwise the unsigned A set first remains. Unlike Spiral2 and
                                // Spiral3, the compound's own arc is not consulted here.
                                object[] spiral4Row = new object[23];
                                spiral4Row[0] = aleEntityCounter;
                                spiral4Row[12] = alig.Name;
                                spiral4Row[13] = alig.Length;
                                spiral4Row[16] = alig.SiteName;
                                spiral4Row[20] = alig.StartingStation;
                                spiral4Row[1] = "Spiral";
                                spiral4Row[2] = aleSCurve.Spiral4.StartPoint.X;
                                spiral4Row[3] = aleSCurve.Spiral4.StartPoint.Y;
                                spiral4Row[6] = aleSCurve.Spiral4.EndPoint.X;
                                spiral4Row[7] = aleSCurve.Spiral4.EndPoint.Y;
                                spiral4Row[8] = aleSCurve.Spiral4.Length;
                                spiral4Row[9] = aleSCurve.Spiral4.StartDirection;
                                spiral4Row[11] = aleSCurve.Spiral4.A;
                                spiral4Row[14] = 0;
                                spiral4Row[22] = aleSCurve.Spiral4.StartStation;

                                if (aleSCurve.Spiral4.SpiralDefinition == SpiralType.Clothoid)
                                {
                                    spiral4Row[21] = "clothoid";
                                }
                                else if (aleSCurve.Spiral4.SpiralDefinition == SpiralType.Bloss)
                                {
                                    spiral4Row[21] = "bloss";
                                }
                                else if (aleSCurve.Spiral4.SpiralDefinition == SpiralType.SineHalfWaveDiminishTangent)
                                {
                                    spiral4Row[21] = "SineHalfWave";
                                }
                                else if (aleSCurve.Spiral4.SpiralDefinition == SpiralType.Sinusoidal)
                                {
                                    spiral4Row[21] = "Sinusoidal";
                                }
                                else if (aleSCurve.Spiral4.SpiralDefinition == SpiralType.BiQuadratic)
                                {
                                    spiral4Row[21] = "BiQuadratic";
                                }
                                spiral4Row[18] = aleSCurve.Spiral4.SPIPoint.X;
                                spiral4Row[19] = aleSCurve.Spiral4.SPIPoint.Y;

                                if (aleSCurve.Spiral3.Length != 0) { spiral4Row[15] = "INF"; }

                                AlignmentEntity aleEntityAfter = EntityAfterOrNull(aleColl, aleEntity);
                                if (aleEntityAfter == null || aleEntityAfter.EntityType == AlignmentEntityType.Line)
                                {
                                    spiral4Row[14] = "INF";
                                }
                                else if (aleEntityAfter.EntityType == AlignmentEntityType.Arc)
                                {
                                    AlignmentArc aleArcNext = (AlignmentArc)aleEntityAfter;
                                    // With an arc following, column 14 is Spiral4's own RadiusOut,
                                    // not the arc's Radius.
                                    spiral4Row[14] = aleSCurve.Spiral4.RadiusOut;
                                    if (aleArcNext.Clockwise == false) { spiral4Row[11] = (aleSCurve.Spiral4.A) * (-1); }
                                }
                                else if (aleEntityAfter.EntityType == AlignmentEntityType.Spiral)
                                {
                                    spiral4Row[14] = "INF";
                                }
                                // Last row of the compound, appended after Spiral3.
                                dataTableAchse.Rows.Add(spiral4Row);

                            }
                        }
                        catch (System.Exception ex)
                        {

                        }


                    }

                }

                // CTC
                if (aleEntity.EntityType == AlignmentEntityType.CurveLineCurve)
                {
                    // CurveLineCurve entities give three rows: arc, line, arc. Arc1 is written
                    // into the template row and the other two follow. A failed cast leaves aleCTC
                    // null and adds no row. None of the three rows signs A, so column 11 stays 0.
                    AlignmentCTC aleCTC = null;
                    try
                    {
                        aleCTC = (AlignmentCTC)aleEntity;
                    }
                    catch (System.Exception ex)
                    {
                    }
                    if (aleCTC != null)
                    {
                        row[1] = "Arc";
                        row[2] = aleCTC.Arc1.StartPoint.X;
                        row[3] = aleCTC.Arc1.StartPoint.Y;
                        row[6] = aleCTC.Arc1.EndPoint.X;
                        row[7] = aleCTC.Arc1.EndPoint.Y;
                        row[8] = aleCTC.Arc1.Length;
                        row[9] = aleCTC.Arc1.StartDirection;
                        // Empty spiral definition, matching the value the template already holds
                        // for non-spiral rows.
                        row[21] = "";
                        row[4] = aleCTC.Arc1.CenterPoint.X;
                        row[5] = aleCTC.Arc1.CenterPoint.Y;
                        if (aleCTC.Arc1.Clockwise == true)
                        {
                            row[10] = aleCTC.Arc1.Radius;
                        }
                        else
                        {
                            row[10] = (aleCTC.Arc1.Radius) * (-1);
                        }
                        row[22] = aleCTC.Arc1.StartStation;
                        // Arc1's PI is read from PIPoint rather than computed.
                        row[18] = aleCTC.Arc1.PIPoint.X;
                        row[19] = aleCTC.Arc1.PIPoint.Y;
                        dataTableAchse.Rows.Add(row);

                        // The line row starts from a fresh copy of the template initializer, so
                        // its columns 14 and 15 stay "0" and column 21 stays empty.
                        object[] lineRow = new object[] { aleEntityCounter, null, null, null, 0, 0, null, null, null, null, 0, 0, alig.Name, alig.Length, "0", "0", alig.SiteName, null, 0, 0, alig.StartingStation, "", null };

                        lineRow[1] = "Line";
                        lineRow[2] = aleCTC.Tangent.StartPoint.X;
                        lineRow[3] = aleCTC.Tangent.StartPoint.Y;
                        lineRow[6] = aleCTC.Tangent.EndPoint.X;
                        lineRow[7] = aleCTC.Tangent.EndPoint.Y;
                        lineRow[8] = aleCTC.Tangent.Length;
                        // Tangent.Direction is copied as is. Only plain Line entities get the
                        // degree conversion.
                        lineRow[9] = aleCTC.Tangent.Direction;
                        lineRow[10] = 0;
                        lineRow[4] = 0;
                        lineRow[5] = 0;
                        lineRow[22] = aleCTC.Tangent.StartStation;
                        dataTableAchse.Rows.Add(lineRow);

                        // Arc2 repeats the arc pattern on a bare array: shared defaults, geometry,
                        // centre, PIPoint and signed radius. Column 11 is 0.
                        object[] arc2Row = new object[23];
                        arc2Row[0] = aleEntityCounter;
                        arc2Row[4] = 0;
                        arc2Row[5] = 0;
                        arc2Row[10] = 0;
                        arc2Row[11] = 0;
                        arc2Row[12] = alig.Name;
                        arc2Row[13] = alig.Length;
                        arc2Row[14] = "0";
                        arc2Row[15] = "0";
                        arc2Row[18] = aleCTC.Arc2.PIPoint.X;
                        arc2Row[19] = aleCTC.Arc2.PIPoint.Y;
                        arc2Row[16] = alig.SiteName;
                        arc2Row[20] = alig.StartingStation;
                        arc2Row[21] = "";

                        arc2Row[1] = "Arc";
                        arc2Row[2] = aleCTC.Arc2.StartPoint.X;
                        arc2Row[3] = aleCTC.Arc2.StartPoint.Y;
                        arc2Row[6] = aleCTC.Arc2.EndPoint.X;
                        arc2Row[7] = aleCTC.Arc2.EndPoint.Y;
                        arc2Row[8] = aleCTC.Arc2.Length;
                        arc2Row[9] = aleCTC.Arc2.StartDirection;
                        arc2Row[22] = aleCTC.Arc2.StartStation;
                        arc2Row[4] = aleCTC.Arc2.CenterPoint.X;
                        arc2Row[5] = aleCTC.Arc2.CenterPoint.Y;
                        if (aleCTC.Arc2.Clockwise == true)
                        {
                            arc2Row[10] = aleCTC.Arc2.Radius;
                        }
                        else
                        {
                            arc2Row[10] = (aleCTC.Arc2.Radius) * (-1);
                        }
                        // Third row of the CTC, after the tangent.
                        dataTableAchse.Rows.Add(arc2Row);

                    }
                }

                // Scs curve Scs Curve
                if (aleEntity.EntityType == AlignmentEntityType.SpiralCurveSpiralCurveSpiral)
                {
                    // SpiralCurveSpiralCurveSpiral entities give five rows in the order Spiral1,
                    // Arc1, Spiral2, Arc2, Spiral3. There are no per-part try blocks or length
                    // checks, so a zero-length part still gets a row. Each spiral's A is signed by
                    // the arc it leads into (Spiral1 by Arc1, Spiral2 by Arc2) or comes from
                    // (Spiral3 by Arc2).
                    AlignmentSCSCS aleSCSCS = null;
                    try
                    {
                        aleSCSCS = (AlignmentSCSCS)aleEntity;
                    }
                    catch (System.Exception ex)
                    {
                    }

                    if (aleSCSCS != null)
                    {
                        row[1] = "Spiral";
                        row[2] = aleSCSCS.Spiral1.StartPoint.X;
                        row[3] = aleSCSCS.Spiral1.StartPoint.Y;
                        row[6] = aleSCSCS.Spiral1.EndPoint.X;
                        row[7] = aleSCSCS.Spiral1.EndPoint.Y;
                        row[8] = aleSCSCS.Spiral1.Length;
                        row[9] = aleSCSCS.Spiral1.StartDirection;
                        row[4] = 0;
                        row[5] = 0;
                        row[18] = aleSCSCS.Spiral1.SPIPoint.X;
                        row[19] = aleSCSCS.Spiral1.SPIPoint.Y;
                        // Unsigned to begin with; the Arc1 check below may negate it.
                        row[11] = aleSCSCS.Spiral1.A;
                        row[22] = aleSCSCS.Spiral1.StartStation;
                        if (aleSCSCS.Spiral1.SpiralDefinition == SpiralType.Clothoid)
                        {
                            row[21] = "clothoid";
                        }
                        else if (aleSCSCS.Spiral1.SpiralDefinition == SpiralType.Bloss)
                        {
                            row[21] = "bloss";
                        }
                        else if (aleSCSCS.Spiral1.SpiralDefinition == SpiralType.SineHalfWaveDiminishTangent)
                        {
                            row[21] = "SineHalfWave";
                        }
                        else if (aleSCSCS.Spiral1.SpiralDefinition == SpiralType.Sinusoidal)
                        {
                            row[21] = "Sinusoidal";
                        }
                        else if (aleSCSCS.Spiral1.SpiralDefinition == SpiralType.BiQuadratic)
                        {
                            row[21] = "BiQuadratic";
                        }

                        // Column 14 is Arc1's radius when Arc1 has length, otherwise "INF". The
                        // radius is written unsigned; the sign is carried by column 10 of the arc
                        // row.
                        if (aleSCSCS.Arc1.Length != 0) { row[14] = aleSCSCS.Arc1.Radius; } else { row[14] = "INF"; }


                        // Column 15 comes from the preceding entity by the same rule as the SCS
                        // incoming spiral: "INF" for none, a line or a spiral; RadiusIn after an
                        // arc; 0 otherwise.
                        AlignmentEntity aleEntityBefore = EntityBeforeOrNull(aleColl, aleEntity);
                        if (aleEntityBefore == null || aleEntityBefore.EntityType == AlignmentEntityType.Line)
                        {
                            row[15] = "INF";
                        }
                        else if (aleEntityBefore.EntityType == AlignmentEntityType.Arc)
                        {
                            AlignmentArc aleArcBefore = (AlignmentArc)aleEntityBefore;
                            row[15] = aleSCSCS.Spiral1.RadiusIn;
                        }
                        else if (aleEntityBefore.EntityType == AlignmentEntityType.Spiral)
                        {
                            row[15] = "INF";
                        }
                        else
                        {
                            row[15] = 0;
                        }

                        // A zero-length Arc1 leaves Spiral1's A unsigned.
                        if (aleSCSCS.Arc1.Length != 0)
                        {
                            if (aleSCSCS.Arc1.Clockwise == true)
                            {
                                row[11] = aleSCSCS.Spiral1.A;
                            }
                            else
                            {
                                row[11] = (aleSCSCS.Spiral1.A) * (-1);
                            }
                        }
                        dataTableAchse.Rows.Add(row);

                        // Arc1 row on a bare array: centre and signed radius first, then the
                        // shared defaults and geometry. Column 11 is 0.
                        object[] arc1Row = new object[23];
                        arc1Row[4] = aleSCSCS.Arc1.CenterPoint.X;
                        arc1Row[5] = aleSCSCS.Arc1.CenterPoint.Y;
                        if (aleSCSCS.Arc1.Clockwise == true)
                        {
                            arc1Row[10] = aleSCSCS.Arc1.Radius;
                        }
                        else
                        {
                            arc1Row[10] = (aleSCSCS.Arc1.Radius) * (-1);
                        }
                        arc1Row[11] = 0;
                        arc1Row[12] = alig.Name;
                        arc1Row[13] = alig.Length;
                        arc1Row[14] = "0";
                        arc1Row[15] = "0";
                        arc1Row[18] = aleSCSCS.Arc1.PIPoint.X;
                        arc1Row[19] = aleSCSCS.Arc1.PIPoint.Y;
                        arc1Row[16] = alig.SiteName;
                        arc1Row[20] = alig.StartingStation;
                        arc1Row[21] = "";
                        arc1Row[0] = aleEntityCounter;

                        arc1Row[1] = "Arc";
                        arc1Row[2] = aleSCSCS.Arc1.StartPoint.X;
                        arc1Row[3] = aleSCSCS.Arc1.StartPoint.Y;
                        arc1Row[6] = aleSCSCS.Arc1.EndPoint.X;
                        arc1Row[7] = aleSCSCS.Arc1.EndPoint.Y;
                        arc1Row[8] = aleSCSCS.Arc1.Length;
                        arc1Row[9] = aleSCSCS.Arc1.StartDirection;
                        arc1Row[22] = aleSCSCS.Arc1.StartStation;
                        dataTableAchse.Rows.Add(arc1Row);

                        // Spiral2 sits between the two arcs. Column 15 is Arc1's radius and column
                        // 14 is Arc2's, each replaced by "INF" when that arc has no length. A is
                        // signed by Arc2's direction and stays unsigned when Arc2 has no length.
                        // Example: Arc1 radius 400, Arc2 radius 250 clockwise, A = 90 gives 15 =
                        // 400, 14 = 250, 11 = 90.
                        object[] spiral2Row = new object[23];
                        spiral2Row[0] = aleEntityCounter;
                        spiral2Row[4] = 0;
                        spiral2Row[5] = 0;
                        spiral2Row[10] = 0;
                        spiral2Row[11] = aleSCSCS.Spiral2.A;
                        spiral2Row[12] = alig.Name;
                        spiral2Row[13] = alig.Length;
                        spiral2Row[14] = "0";
                        spiral2Row[15] = "0";
                        spiral2Row[18] = aleSCSCS.Spiral2.SPIPoint.X;
                        spiral2Row[19] = aleSCSCS.Spiral2.SPIPoint.Y;
                        spiral2Row[16] = alig.SiteName;
                        spiral2Row[20] = alig.StartingStation;
                        // Preset to empty so that an unlisted spiral definition still leaves an
                        // empty string rather than null in this bare array.
                        spiral2Row[21] = "";

                        spiral2Row[1] = "Spiral";
                        spiral2Row[2] = aleSCSCS.Spiral2.StartPoint.X;
                        spiral2Row[3] = aleSCSCS.Spiral2.StartPoint.Y;
                        spiral2Row[6] = aleSCSCS.Spiral2.EndPoint.X;
                        spiral2Row[7] = aleSCSCS.Spiral2.EndPoint.Y;
                        spiral2Row[8] = aleSCSCS.Spiral2.Length;
                        spiral2Row[9] = aleSCSCS.Spiral2.StartDirection;
                        spiral2Row[22] = aleSCSCS.Spiral2.StartStation;
                        if (aleSCSCS.Spiral2.SpiralDefinition == SpiralType.Clothoid)
                        {
                            spiral2Row[21] = "clothoid";
                        }
                        else if (aleSCSCS.Spiral2.SpiralDefinition == SpiralType.Bloss)
                        {
                            spiral2Row[21] = "bloss";
                        }
                        else if (aleSCSCS.Spiral2.SpiralDefinition == SpiralType.SineHalfWaveDiminishTangent)
                        {
                            spiral2Row[21] = "SineHalfWave";
                        }
                        else if (aleSCSCS.Spiral2.SpiralDefinition == SpiralType.Sinusoidal)
                        {
                            spiral2Row[21] = "Sinusoidal";
                        }
                        else if (aleSCSCS.Spiral2.SpiralDefinition == SpiralType.BiQuadratic)
                        {
                            spiral2Row[21] = "BiQuadratic";
                        }
                        if (aleSCSCS.Arc2.Length != 0) { spiral2Row[14] = aleSCSCS.Arc2.Radius; } else { spiral2Row[14] = "INF"; }

                        if (aleSCSCS.Arc1.Length != 0) { spiral2Row[15] = aleSCSCS.Arc1.Radius; } else { spiral2Row[15] = "INF"; }

                        if (aleSCSCS.Arc2.Length != 0)
                        {
                            if (aleSCSCS.Arc2.Clockwise == true)
                            {
                                spiral2Row[11] = aleSCSCS.Spiral2.A;
                            }
                            else
                            {
                                spiral2Row[11] = (aleSCSCS.Spiral2.A) * (-1);
                            }
                        }
                        dataTableAchse.Rows.Add(spiral2Row);

                        // Arc2 row, same layout as Arc1's, appended between Spiral2 and Spiral3.
                        object[] arc2Row = new object[23];
                        arc2Row[4] = aleSCSCS.Arc2.CenterPoint.X;
                        arc2Row[5] = aleSCSCS.Arc2.CenterPoint.Y;
                        if (aleSCSCS.Arc2.Clockwise == true)
                        {
                            arc2Row[10] = aleSCSCS.Arc2.Radius;
                        }
                        else
                        {
                            arc2Row[10] = (aleSCSCS.Arc2.Radius) * (-1);
                        }
                        arc2Row[11] = 0;
                        arc2Row[12] = alig.Name;
                        arc2Row[13] = alig.Length;
                        arc2Row[14] = "0";
                        arc2Row[15] = "0";
                        arc2Row[18] = aleSCSCS.Arc2.PIPoint.X;
                        arc2Row[19] = aleSCSCS.Arc2.PIPoint.Y;
                        arc2Row[16] = alig.SiteName;
                        arc2Row[20] = alig.StartingStation;
                        arc2Row[21] = "";
                        arc2Row[0] = aleEntityCounter;
                        arc2Row[1] = "Arc";
                        arc2Row[2] = aleSCSCS.Arc2.StartPoint.X;
                        arc2Row[3] = aleSCSCS.Arc2.StartPoint.Y;
                        arc2Row[6] = aleSCSCS.Arc2.EndPoint.X;
                        arc2Row[7] = aleSCSCS.Arc2.EndPoint.Y;
                        arc2Row[8] = aleSCSCS.Arc2.Length;
                        arc2Row[9] = aleSCSCS.Arc2.StartDirection;
                        arc2Row[22] = aleSCSCS.Arc2.StartStation;
                        dataTableAchse.Rows.Add(arc2Row);

                        // Spiral3 closes the compound. Column 15 is Arc2's radius (or "INF" for a
                        // zero-length Arc2), column 14 comes from the following entity, and A is
                        // signed by Arc2.
                        object[] spiral3Row = new object[23];
                        spiral3Row[0] = aleEntityCounter;
                        spiral3Row[4] = 0;
                        spiral3Row[5] = 0;
                        spiral3Row[10] = 0;
                        spiral3Row[11] = aleSCSCS.Spiral3.A;
                        spiral3Row[12] = alig.Name;
                        spiral3Row[13] = alig.Length;
                        spiral3Row[14] = "0";
                        spiral3Row[15] = "0";
                        spiral3Row[18] = aleSCSCS.Spiral3.SPIPoint.X;
                        spiral3Row[19] = aleSCSCS.Spiral3.SPIPoint.Y;
                        spiral3Row[16] = alig.SiteName;
                        spiral3Row[20] = alig.StartingStation;
                        spiral3Row[21] = "";

                        spiral3Row[1] = "Spiral";
                        spiral3Row[2] = aleSCSCS.Spiral3.StartPoint.X;
                        spiral3Row[3] = aleSCSCS.Spiral3.StartPoint.Y;
                        spiral3Row[6] = aleSCSCS.Spiral3.EndPoint.X;
                        spiral3Row[7] = aleSCSCS.Spiral3.EndPoint.Y;
                        spiral3Row[8] = aleSCSCS.Spiral3.Length;
                        spiral3Row[9] = aleSCSCS.Spiral3.StartDirection;
                        if (aleSCSCS.Arc2.Length != 0) { spiral3Row[15] = aleSCSCS.Arc2.Radius; } else { spiral3Row[15] = "INF"; }

                        spiral3Row[22] = aleSCSCS.Spiral3.StartStation;
                        if (aleSCSCS.Spiral3.SpiralDefinition == SpiralType.Clothoid)
                        {
                            spiral3Row[21] = "clothoid";
                        }
                        else if (aleSCSCS.Spiral3.SpiralDefinition == SpiralType.Bloss)
                        {
                            spiral3Row[21] = "bloss";
                        }
                        else if (aleSCSCS.Spiral3.SpiralDefinition == SpiralType.SineHalfWaveDiminishTangent)
                        {
                            spiral3Row[21] = "SineHalfWave";
                        }
                        else if (aleSCSCS.Spiral3.SpiralDefinition == SpiralType.Sinusoidal)
                        {
                            spiral3Row[21] = "Sinusoidal";
                        }
                        else if (aleSCSCS.Spiral3.SpiralDefinition == SpiralType.BiQuadratic)
                        {
                            spiral3Row[21] = "BiQuadratic";
                        }

                        // Column 14 from the following entity: "INF" for none, a line or a spiral;
                        // Spiral3's RadiusOut when an arc follows; otherwise the "0" preset above.
                        AlignmentEntity aleEntityAfter = EntityAfterOrNull(aleColl, aleEntity);
                        if (aleEntityAfter == null || aleEntityAfter.EntityType == AlignmentEntityType.Line)
                        {
                            spiral3Row[14] = "INF";
                        }
                        else if (aleEntityAfter.EntityType == AlignmentEntityType.Arc)
                        {
                            AlignmentArc aleArcNext = (AlignmentArc)aleEntityAfter;
                            spiral3Row[14] = aleSCSCS.Spiral3.RadiusOut;
                        }
                        else if (aleEntityAfter.EntityType == AlignmentEntityType.Spiral)
                        {
                            spiral3Row[14] = "INF";
                        }


                        if (aleSCSCS.Arc2.Length != 0)
                        {
                            if (aleSCSCS.Arc2.Clockwise == true)
                            {
                                spiral3Row[11] = aleSCSCS.Spiral3.A;
                            }
                            else
                            {
                                spiral3Row[11] = (aleSCSCS.Spiral3.A) * (-1);
                            }
                        }
                        // Fifth and last row of this entity.
                        dataTableAchse.Rows.Add(spiral3Row);

                    }
                }

                // Sclothoid Sclothoid
                if (aleEntity.EntityType == AlignmentEntityType.SpiralLineSpiral || aleEntity.EntityType == AlignmentEntityType.SpiralLine || aleEntity.EntityType == AlignmentEntityType.LineSpiral || blnClothoidTrue == true)
                {
                    // SpiralLineSpiral, SpiralLine and LineSpiral entities, plus those passed on
                    // by blnClothoidTrue, are read as AlignmentSTS. They give up to three rows:
                    // incoming spiral, tangent line and outgoing spiral. A failed cast adds no
                    // row.
                    AlignmentSTS aleStS = null;
                    try
                    {
                        aleStS = (AlignmentSTS)aleEntity;
                    }
                    catch (System.Exception ex)
                    {
                    }

                    if (aleStS != null)
                    {
                        // Spiral
                        if (aleStS.SpiralIn.Length != 0)
                        {
                            // The incoming spiral goes into the template row and is skipped when
                            // its length is zero.
                            row[1] = "Spiral";
                            row[2] = aleStS.SpiralIn.StartPoint.X;
                            row[3] = aleStS.SpiralIn.StartPoint.Y;
                            row[6] = aleStS.SpiralIn.EndPoint.X;
                            row[7] = aleStS.SpiralIn.EndPoint.Y;
                            row[8] = aleStS.SpiralIn.Length;
                            row[9] = aleStS.SpiralIn.StartDirection;
                            row[11] = aleStS.SpiralIn.A;




                            if (aleStS.SpiralIn.SpiralDefinition == SpiralType.Clothoid)
                            {
                                row[21] = "clothoid";
                            }
                            else if (aleStS.SpiralIn.SpiralDefinition == SpiralType.Bloss)
                            {
                                row[21] = "bloss";
                            }
                            else if (aleStS.SpiralIn.SpiralDefinition == SpiralType.SineHalfWaveDiminishTangent)
                            {
                                row[21] = "SineHalfWave";
                            }
                            else if (aleStS.SpiralIn.SpiralDefinition == SpiralType.Sinusoidal)
                            {
                                row[21] = "Sinusoidal";
                            }
                            else if (aleStS.SpiralIn.SpiralDefinition == SpiralType.BiQuadratic)
                            {
                                row[21] = "BiQuadratic";
                            }
                            row[18] = aleStS.SpiralIn.SPIPoint.X;
                            row[19] = aleStS.SpiralIn.SPIPoint.Y;




                            // Column 14 ends up "INF" whether or not the tangent has length. If
                            // reading Tangent throws, it is "INF" only when SubEntityCount is 2;
                            // otherwise it keeps the template "0".
                            try
                            {
                                if (aleStS.Tangent.Length != 0) { row[14] = "INF"; } else { row[14] = "INF"; }
                            }
                            catch (System.Exception ex)
                            {
                                if (aleStS.SubEntityCount == 2)
                                {
                                    row[14] = "INF";
                                }
                            }

                            // Column 15 comes from the preceding entity. Unlike the SCS and SCSCS
                            // branches, a preceding arc gives that arc's Radius rather than the
                            // spiral's RadiusIn, and it also signs A by that arc's direction.
                            // Without a preceding arc, A stays unsigned.
                            AlignmentEntity aleEntityBefore = EntityBeforeOrNull(aleColl, aleEntity);
                            if (aleEntityBefore == null || aleEntityBefore.EntityType == AlignmentEntityType.Line)
                            {
                                row[15] = "INF";
                            }
                            else if (aleEntityBefore.EntityType == AlignmentEntityType.Arc)
                            {
                                AlignmentArc aleArcBefore = (AlignmentArc)aleEntityBefore;
                                row[15] = aleArcBefore.Radius;
                                if (aleArcBefore.Clockwise == true)
                                {
                                    row[11] = aleStS.SpiralIn.A;
                                }
                                else
                                {
                                    row[11] = (aleStS.SpiralIn.A) * (-1);
                                }
                            }
                            else if (aleEntityBefore.EntityType == AlignmentEntityType.Spiral)
                            {
                                row[15] = "INF";
                            }
                            else
                            {
                                row[15] = 0;
                            }
                            // Start station is set last here, just before the row is appended.
                            row[22] = aleStS.SpiralIn.StartStation;
                            dataTableAchse.Rows.Add(row);

                        }
                        // Line
                        try
                        {
                            // The tangent row is built from a fresh copy of the template.
                            // Direction is copied raw, and columns 14 and 15 stay "0". A throw
                            // while reading Tangent drops only this row.
                            if (aleStS.Tangent.Length != 0)
                            {

                                object[] lineRow = new object[] { aleEntityCounter, null, null, null, 0, 0, null, null, null, null, 0, 0, alig.Name, alig.Length, "0", "0", alig.SiteName, null, 0, 0, alig.StartingStation, "", null };

                                lineRow[1] = "Line";
                                lineRow[2] = aleStS.Tangent.StartPoint.X;
                                lineRow[3] = aleStS.Tangent.StartPoint.Y;
                                lineRow[6] = aleStS.Tangent.EndPoint.X;
                                lineRow[7] = aleStS.Tangent.EndPoint.Y;
                                lineRow[8] = aleStS.Tangent.Length;
                                lineRow[9] = aleStS.Tangent.Direction;
                                lineRow[22] = aleStS.Tangent.StartStation;
                                dataTableAchse.Rows.Add(lineRow);


                            }
                        }
                        catch (System.Exception ex)
                        {
                        }
                        // Spiral
                        try
                        {
                            // Outgoing spiral. A starts unsigned from the initializer. Column 15
                            // is "INF" whether or not the tangent has length; when Tangent throws,
                            // it is "INF" only for SubEntityCount 2 and otherwise stays "0".
                            if (aleStS.SpiralOut.Length != 0)
                            {

                                object[] spiralOutRow = new object[] { aleEntityCounter, null, null, null, 0, 0, null, null, null, null, 0, aleStS.SpiralOut.A, alig.Name, alig.Length, "0", "0", alig.SiteName, null, 0, 0, alig.StartingStation, "", null };

                                spiralOutRow[1] = "Spiral";
                                spiralOutRow[2] = aleStS.SpiralOut.StartPoint.X;
                                spiralOutRow[3] = aleStS.SpiralOut.StartPoint.Y;
                                spiralOutRow[6] = aleStS.SpiralOut.EndPoint.X;
                                spiralOutRow[7] = aleStS.SpiralOut.EndPoint.Y;
                                spiralOutRow[8] = aleStS.SpiralOut.Length;
                                spiralOutRow[9] = aleStS.SpiralOut.StartDirection;
                                spiralOutRow[22] = aleStS.SpiralOut.StartStation;


                                if (aleStS.SpiralOut.SpiralDefinition == SpiralType.Clothoid)
                                {
                                    spiralOutRow[21] = "clothoid";
                                }
                                else if (aleStS.SpiralOut.SpiralDefinition == SpiralType.Bloss)
                                {
                                    spiralOutRow[21] = "bloss";
                                }
                                else if (aleStS.SpiralOut.SpiralDefinition == SpiralType.SineHalfWaveDiminishTangent)
                                {
                                    spiralOutRow[21] = "SineHalfWave";
                                }
                                else if (aleStS.SpiralOut.SpiralDefinition == SpiralType.Sinusoidal)
                                {
                                    spiralOutRow[21] = "Sinusoidal";
                                }
                                else if (aleStS.SpiralOut.SpiralDefinition == SpiralType.BiQuadratic)
                                {
                                    spiralOutRow[21] = "BiQuadratic";
                                }
                                spiralOutRow[18] = aleStS.SpiralOut.SPIPoint.X;
                                spiralOutRow[19] = aleStS.SpiralOut.SPIPoint.Y;




                                try
                                {
                                    if (aleStS.Tangent.Length != 0) { spiralOutRow[15] = "INF"; } else { spiralOutRow[15] = "INF"; }
                                }
                                catch (System.Exception ex)
                                {
                                    if (aleStS.SubEntityCount == 2)
                                    {
                                        spiralOutRow[15] = "INF";
                                    }
                                }

                                // The following entity fills column 14 and, when it is an arc, the
                                // sign of A. For example, A = 80 followed by a counter-clockwise
                                // arc of radius 300 gives 14 = 300 and 11 = −80. With no following
                                // entity, a line or a spiral, column 14 is "INF" and A stays +80.
                                AlignmentEntity aleEntityAfter = EntityAfterOrNull(aleColl, aleEntity);
                                if (aleEntityAfter == null || aleEntityAfter.EntityType == AlignmentEntityType.Line)
                                {
                                    spiralOutRow[14] = "INF";
                                }
                                else if (aleEntityAfter.EntityType == AlignmentEntityType.Arc)
                                {
                                    AlignmentArc aleArcNext = (AlignmentArc)aleEntityAfter;
                                    spiralOutRow[14] = aleArcNext.Radius;
                                    if (aleArcNext.Clockwise == true)
                                    {
                                        spiralOutRow[11] = aleStS.SpiralOut.A;
                                    }
                                    else
                                    {
                                        spiralOutRow[11] = (aleStS.SpiralOut.A) * (-1);
                                    }
                                }
                                else if (aleEntityAfter.EntityType == AlignmentEntityType.Spiral)
                                {
                                    spiralOutRow[14] = "INF";
                                }
                                // Last of up to three STS rows, all carrying the same counter.
                                dataTableAchse.Rows.Add(spiralOutRow);

                            }
                        }
                        catch (System.Exception ex)
                        {
                        }
                    }
                }

                // Curve-Curve
                if (aleEntity.EntityType == AlignmentEntityType.CurveReverseCurve)
                {
                    // CurveReverseCurve entities give two arc rows: Arc1 in the template row and
                    // Arc2 in a bare array. Each arc's own Clockwise sets the sign of its radius.
                    // A failed cast adds no row.
                    AlignmentCRC aleCCRC = null;
                    try
                    {
                        aleCCRC = (AlignmentCRC)aleEntity;
                    }
                    catch (System.Exception ex)
                    {
                    }

                    if (aleCCRC != null)
                    {
                        row[1] = "Arc";
                        row[2] = aleCCRC.Arc1.StartPoint.X;
                        row[3] = aleCCRC.Arc1.StartPoint.Y;
                        row[6] = aleCCRC.Arc1.EndPoint.X;
                        row[7] = aleCCRC.Arc1.EndPoint.Y;
                        row[8] = aleCCRC.Arc1.Length;
                        row[9] = aleCCRC.Arc1.StartDirection;
                        row[21] = "";
                        row[4] = aleCCRC.Arc1.CenterPoint.X;
                        row[5] = aleCCRC.Arc1.CenterPoint.Y;
                        if (aleCCRC.Arc1.Clockwise == true)
                        {
                            row[10] = aleCCRC.Arc1.Radius;
                        }
                        else
                        {
                            row[10] = (aleCCRC.Arc1.Radius) * (-1);
                        }
                        row[22] = aleCCRC.Arc1.StartStation;
                        row[18] = aleCCRC.Arc1.PIPoint.X;
                        row[19] = aleCCRC.Arc1.PIPoint.Y;
                        dataTableAchse.Rows.Add(row);

                        // Arc2 fills its centre first and presets column 10 to 0, which the
                        // Clockwise test below replaces with the signed radius.
                        object[] arc2Row = new object[23];
                        arc2Row[0] = aleEntityCounter;
                        arc2Row[4] = aleCCRC.Arc2.CenterPoint.X;
                        arc2Row[5] = aleCCRC.Arc2.CenterPoint.Y;
                        arc2Row[10] = 0;
                        arc2Row[11] = 0;
                        arc2Row[12] = alig.Name;
                        arc2Row[13] = alig.Length;
                        arc2Row[14] = "0";
                        arc2Row[15] = "0";
                        arc2Row[18] = aleCCRC.Arc2.PIPoint.X;
                        arc2Row[19] = aleCCRC.Arc2.PIPoint.Y;
                        arc2Row[16] = alig.SiteName;
                        arc2Row[20] = alig.StartingStation;
                        arc2Row[21] = "";

                        arc2Row[1] = "Arc";
                        arc2Row[2] = aleCCRC.Arc2.StartPoint.X;
                        arc2Row[3] = aleCCRC.Arc2.StartPoint.Y;
                        arc2Row[6] = aleCCRC.Arc2.EndPoint.X;
                        arc2Row[7] = aleCCRC.Arc2.EndPoint.Y;
                        arc2Row[8] = aleCCRC.Arc2.Length;
                        arc2Row[9] = aleCCRC.Arc2.StartDirection;
                        if (aleCCRC.Arc2.Clockwise == true)
                        {
                            arc2Row[10] = aleCCRC.Arc2.Radius;
                        }
                        else
                        {
                            arc2Row[10] = (aleCCRC.Arc2.Radius) * (-1);
                        }
                        arc2Row[22] = aleCCRC.Arc2.StartStation;
                        // Second and last row of this entity.
                        dataTableAchse.Rows.Add(arc2Row);

                    }

                }

                // CompoundCurveCurve
                if (aleEntity.EntityType == AlignmentEntityType.CurveCurveReverseCurve)
                {
                    // CurveCurveReverseCurve entities give three arc rows in the order Arc1, Arc2,
                    // Arc3, built like the CRC rows. No spiral columns are filled, so column 11
                    // stays 0 and columns 14 and 15 stay "0".
                    AlignmentCCRC aleCCCRC = null;
                    try
                    {
                        aleCCCRC = (AlignmentCCRC)aleEntity;
                    }
                    catch (System.Exception ex)
                    {
                    }
                    if (aleCCCRC != null)
                    {
                        row[1] = "Arc";
                        row[2] = aleCCCRC.Arc1.StartPoint.X;
                        row[3] = aleCCCRC.Arc1.StartPoint.Y;
                        row[6] = aleCCCRC.Arc1.EndPoint.X;
                        row[7] = aleCCCRC.Arc1.EndPoint.Y;
                        row[8] = aleCCCRC.Arc1.Length;
                        row[9] = aleCCCRC.Arc1.StartDirection;
                        row[21] = "";
                        row[4] = aleCCCRC.Arc1.CenterPoint.X;
                        row[5] = aleCCCRC.Arc1.CenterPoint.Y;
                        if (aleCCCRC.Arc1.Clockwise == true)
                        {
                            row[10] = aleCCCRC.Arc1.Radius;
                        }
                        else
                        {
                            row[10] = (aleCCCRC.Arc1.Radius) * (-1);
                        }
                        row[22] = aleCCCRC.Arc1.StartStation;
                        row[18] = aleCCCRC.Arc1.PIPoint.X;
                        row[19] = aleCCCRC.Arc1.PIPoint.Y;
                        dataTableAchse.Rows.Add(row);

                        // Arc2 row: bare array, centre first, radius preset to 0 and then signed
                        // below.
                        object[] arc2Row = new object[23];
                        arc2Row[0] = aleEntityCounter;
                        arc2Row[4] = aleCCCRC.Arc2.CenterPoint.X;
                        arc2Row[5] = aleCCCRC.Arc2.CenterPoint.Y;
                        arc2Row[10] = 0;
                        arc2Row[11] = 0;
                        arc2Row[12] = alig.Name;
                        arc2Row[13] = alig.Length;
                        arc2Row[14] = "0";
                        arc2Row[15] = "0";
                        arc2Row[18] = aleCCCRC.Arc2.PIPoint.X;
                        arc2Row[19] = aleCCCRC.Arc2.PIPoint.Y;
                        arc2Row[16] = alig.SiteName;
                        arc2Row[20] = alig.StartingStation;
                        arc2Row[21] = "";

                        arc2Row[1] = "Arc";
                        arc2Row[2] = aleCCCRC.Arc2.StartPoint.X;
                        arc2Row[3] = aleCCCRC.Arc2.StartPoint.Y;
                        arc2Row[6] = aleCCCRC.Arc2.EndPoint.X;
                        arc2Row[7] = aleCCCRC.Arc2.EndPoint.Y;
                        arc2Row[8] = aleCCCRC.Arc2.Length;
                        arc2Row[9] = aleCCCRC.Arc2.StartDirection;
                        if (aleCCCRC.Arc2.Clockwise == true)
                        {
                            arc2Row[10] = aleCCCRC.Arc2.Radius;
                        }
                        else
                        {
                            arc2Row[10] = (aleCCCRC.Arc2.Radius) * (-1);
                        }
                        arc2Row[22] = aleCCCRC.Arc2.StartStation;
                        dataTableAchse.Rows.Add(arc2Row);

                        // Arc3 row, same pattern as Arc2, appended last.
                        object[] arc3Row = new object[23];
                        arc3Row[0] = aleEntityCounter;
                        arc3Row[4] = aleCCCRC.Arc3.CenterPoint.X;
                        arc3Row[5] = aleCCCRC.Arc3.CenterPoint.Y;
                        arc3Row[10] = 0;
                        arc3Row[11] = 0;
                        arc3Row[12] = alig.Name;
                        arc3Row[13] = alig.Length;
                        arc3Row[14] = "0";
                        arc3Row[15] = "0";
                        arc3Row[18] = aleCCCRC.Arc3.PIPoint.X;
                        arc3Row[19] = aleCCCRC.Arc3.PIPoint.Y;
                        arc3Row[16] = alig.SiteName;
                        arc3Row[20] = alig.StartingStation;
                        arc3Row[21] = "";

                        arc3Row[1] = "Arc";
                        arc3Row[2] = aleCCCRC.Arc3.StartPoint.X;
                        arc3Row[3] = aleCCCRC.Arc3.StartPoint.Y;
                        arc3Row[6] = aleCCCRC.Arc3.EndPoint.X;
                        arc3Row[7] = aleCCCRC.Arc3.EndPoint.Y;
                        arc3Row[8] = aleCCCRC.Arc3.Length;
                        arc3Row[9] = aleCCCRC.Arc3.StartDirection;
                        arc3Row[22] = aleCCCRC.Arc3.StartStation;
                        if (aleCCCRC.Arc3.Clockwise == true)
                        {
                            arc3Row[10] = aleCCCRC.Arc3.Radius;
                        }
                        else
                        {
                            arc3Row[10] = (aleCCCRC.Arc3.Radius) * (-1);
                        }
                        dataTableAchse.Rows.Add(arc3Row);

                    }
                }

                // Advancing to the next entity. A throw from EntityAfter sets breakWhile;
                // aleEntity is then set to null, and the while condition ends the loop. Otherwise
                // EntityAtId supplies the entity for the next pass.
                bool breakWhile = false;
                int aleEntityAfterIdInt = 0;
                try
                {
                    aleEntityAfterIdInt = aleEntity.EntityAfter;
                }
                catch (System.Exception ex)
                {
                    breakWhile = true;
                }

                try
                {
                    if (breakWhile == false)
                    {
                        aleEntity = aleColl.EntityAtId(aleEntityAfterIdInt);
                    }
                    else
                    {
                        aleEntity = null;
                    }
                }
                catch (System.Exception ex)
                { }

            }
        }




        //   The entity before or after aleEntity; null where the alignment has none, which the callers read as a line
        private static AlignmentEntity EntityBeforeOrNull(AlignmentEntityCollection aleColl, AlignmentEntity aleEntity)
        {
            // The EntityBefore read and the EntityAtId lookup both sit inside the try, and every
            // exception type is caught, so a failure in either gives null.
            try { return aleColl.EntityAtId(aleEntity.EntityBefore); } catch (System.Exception) { return null; }
        }

        /// <summary>
        /// Same pattern for the following entity. Each caller compares the result with null before
        /// reading its EntityType.
        /// </summary>
        private static AlignmentEntity EntityAfterOrNull(AlignmentEntityCollection aleColl, AlignmentEntity aleEntity)
        {
            try { return aleColl.EntityAtId(aleEntity.EntityAfter); } catch (System.Exception) { return null; }
        }
    }
}
