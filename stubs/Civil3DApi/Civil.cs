// Stand-in for the Civil 3D .NET API (AeccDbMgd): Autodesk.Civil.*. The drawing's civil objects held in memory:
// cogo points, point groups, TIN surfaces (plain Delaunay), sites, alignments, profiles, corridors, parcels, styles, settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.DatabaseServices.Styles;
using Autodesk.Civil.Settings;

namespace Autodesk.Civil
{
    public enum AngleUnitType { Degree, Grad, Radian }
    public enum SpiralType { Clothoid, Bloss, SineHalfWaveDiminishTangent, Sinusoidal, BiQuadratic }
}

namespace Autodesk.Civil.Settings
{
    public enum DrawingUnitType { Feet, Meters }
    public enum ImperialToMetricConversionType { UsSurveyFoot, InternationalFoot }

    public class SettingsUnitZone
    {
        public DrawingUnitType DrawingUnits { get; set; } = DrawingUnitType.Meters;
        public ImperialToMetricConversionType ImperialToMetricConversion { get; set; } = ImperialToMetricConversionType.InternationalFoot;
        public Autodesk.Civil.AngleUnitType AngularUnits { get; set; } = Autodesk.Civil.AngleUnitType.Degree;
    }
    public class SettingsDrawing { public SettingsUnitZone UnitZoneSettings { get; } = new SettingsUnitZone(); }
    public class SettingsRoot { public SettingsDrawing DrawingSettings { get; } = new SettingsDrawing(); }
}

namespace Autodesk.Civil.ApplicationServices
{
    public static class CivilApplication
    {
        /// <summary>
        /// This is null until something assigns it, whereas in Civil 3D it returns the civil
        /// document of the active drawing.
        /// </summary>
        public static CivilDocument ActiveDocument { get; set; }
    }

    /// <summary>The civil side of a drawing: lists of the ids of its civil objects, which live in the Database.</summary>
    public class CivilDocument
    {
        public CivilDocument(Database db)
        {
            Database = db;
            db.civil = this;
            CogoPoints = new CogoPointCollection(db);
            PointGroups = new PointGroupCollection(db);
            Styles = new StylesRoot(db);
            CorridorCollection = new CorridorCollection(db);
        }
        public static CivilDocument GetCivilDocument(Database db) => db.civil;
        public Database Database { get; }
        public CogoPointCollection CogoPoints { get; }
        public PointGroupCollection PointGroups { get; }
        public StylesRoot Styles { get; }
        public SettingsRoot Settings { get; } = new SettingsRoot();
        public CorridorCollection CorridorCollection { get; }
        public ObjectIdCollection Surfaces { get; } = new ObjectIdCollection();
        public ObjectIdCollection Sites { get; } = new ObjectIdCollection();
        public ObjectIdCollection SitelessAlignments { get; } = new ObjectIdCollection();
        public ObjectIdCollection ParcelTables { get; } = new ObjectIdCollection();
        public List<Civil3DStandIn.SurveyProject> SurveyProjects { get; } = new List<Civil3DStandIn.SurveyProject>();

        internal static ObjectIdCollection Live(IEnumerable<ObjectId> ids) => new ObjectIdCollection(ids.Where(i => i.IsValid));
        public ObjectIdCollection GetSurfaceIds() => Live(Surfaces);
        public ObjectIdCollection GetSiteIds() => Live(Sites);
        public ObjectIdCollection GetSitelessAlignmentIds() => Live(SitelessAlignments);
        public ObjectIdCollection GetParcelTableIds() => Live(ParcelTables);
        public ObjectIdCollection GetAllPointIds() => Live(CogoPoints);
        public ObjectIdCollection GetAlignmentIds() =>
            Live(SitelessAlignments.Concat(GetSiteIds().SelectMany(s => ((Site)s.GetObject(OpenMode.ForRead)).GetAlignmentIds())));
    }
}

namespace Autodesk.Civil.DatabaseServices.Styles
{
    public class StyleBase : DBObject { public string Name { get; set; } }
    public class PointStyle : StyleBase { }
    public class SurfaceStyle : StyleBase { }
    public class AlignmentStyle : StyleBase { }
    public class AlignmentLabelSetStyle : StyleBase { }

    /// <summary>The ids of one kind of style, by index or by name.</summary>
    public class StyleCollectionBase : IEnumerable<ObjectId>
    {
        private readonly Database db;
        private readonly Func<StyleBase> make;
        private readonly ObjectIdCollection ids = new ObjectIdCollection();
        public StyleCollectionBase(Database db, Func<StyleBase> make) { this.db = db; this.make = make; }
        private IEnumerable<ObjectId> Live => ids.Where(i => i.IsValid);
        public int Count => Live.Count();
        public ObjectId this[int index] => Live.ElementAt(index);
        public ObjectId this[string name] => Live.FirstOrDefault(i => ((StyleBase)i.GetObject(OpenMode.ForRead)).Name == name) is ObjectId id && !id.IsNull
            ? id : throw new ArgumentException("No style named " + name);
        public bool Contains(string name) => Live.Any(i => ((StyleBase)i.GetObject(OpenMode.ForRead)).Name == name);
        public ObjectId Add(string name)
        {
            StyleBase s = make();
            s.Name = name;
            ObjectId id = db.Add(s);
            ids.Add(id);
            return id;
        }
        public IEnumerator<ObjectId> GetEnumerator() => Live.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class LabelSetStylesRoot
    {
        public LabelSetStylesRoot(Database db) { AlignmentLabelSetStyles = new StyleCollectionBase(db, () => new AlignmentLabelSetStyle()); }
        public StyleCollectionBase AlignmentLabelSetStyles { get; }
    }

    public class StylesRoot
    {
        public StylesRoot(Database db)
        {
            PointStyles = new StyleCollectionBase(db, () => new PointStyle());
            SurfaceStyles = new StyleCollectionBase(db, () => new SurfaceStyle());
            AlignmentStyles = new StyleCollectionBase(db, () => new AlignmentStyle());
            LabelSetStyles = new LabelSetStylesRoot(db);
        }
        public StyleCollectionBase PointStyles { get; }
        public StyleCollectionBase SurfaceStyles { get; }
        public StyleCollectionBase AlignmentStyles { get; }
        public LabelSetStylesRoot LabelSetStyles { get; }
    }
}

namespace Autodesk.Civil.DatabaseServices
{
    using Autodesk.Civil.ApplicationServices;

    #region points and point groups
    public class CogoPoint : Entity
    {
        public uint PointNumber { get; set; }
        public string PointName { get; set; } = "";
        public string RawDescription { get; set; } = "";
        /// <summary>
        /// This returns the raw description unchanged, whereas Civil 3D builds the full description
        /// by running the raw one through the drawing's description keys.
        /// </summary>
        public string FullDescription => RawDescription;
        public double Easting { get; set; }
        public double Northing { get; set; }
        public double Elevation { get; set; }
        public Point3d Location => new Point3d(Easting, Northing, Elevation);
        public ObjectId StyleId { get; set; }
    }

    public class CogoPointCollection : IEnumerable<ObjectId>
    {
        private readonly Database db;
        private readonly ObjectIdCollection ids = new ObjectIdCollection();
        public CogoPointCollection(Database db) { this.db = db; }
        private IEnumerable<CogoPoint> Points => ids.Where(i => i.IsValid).Select(i => (CogoPoint)i.GetObject(OpenMode.ForRead));
        public int Count => Points.Count();
        public ObjectId Add(Point3d location, bool useNextPointNumber) => Add(location, "", useNextPointNumber);
        public ObjectId Add(Point3d location, string description, bool useNextPointNumber)
        {
            // The useNextPointNumber argument is ignored: the new number is one more than the
            // highest live point number, so with points 3 and 7 it is 8, and with none it is 1.
            // Civil 3D instead takes the next number from the drawing's point numbering settings.
            // Erased points are not counted, so after point 7 is erased the next add reuses 7.
            uint next = Points.Select(p => p.PointNumber).DefaultIfEmpty(0u).Max() + 1;
            CogoPoint p = new CogoPoint { PointNumber = next, Easting = location.X, Northing = location.Y, Elevation = location.Z, RawDescription = description };
            ObjectId id = db.Add(p);
            ids.Add(id);
            return id;
        }
        public ObjectId GetPointByPointNumber(uint pointNumber) =>
            Points.FirstOrDefault(p => p.PointNumber == pointNumber)?.ObjectId ?? ObjectId.Null;
        public IEnumerator<ObjectId> GetEnumerator() => ids.Where(i => i.IsValid).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A point group: the points whose names match IncludeNames (comma separated, wildcards * and ?).</summary>
    public class PointGroup : DBObject
    {
        public string Name { get; set; }
        public string IncludeNames { get; set; } = "";
        /// <summary>
        /// Only the point name is tested, against the IncludeNames patterns; Civil 3D point group
        /// queries can also select points by number, description or elevation.
        /// </summary>
        public bool ContainsPoint(uint pointNumber)
        {
            ObjectId id = CivilDocument.GetCivilDocument(Database).CogoPoints.GetPointByPointNumber(pointNumber);
            if (id.IsNull) return false;
            string name = ((CogoPoint)id.GetObject(OpenMode.ForRead)).PointName ?? "";
            return IncludeNames.Split(',').Select(n => n.Trim()).Where(n => n.Length > 0)
                .Any(n => Regex.IsMatch(name, "^" + Regex.Escape(n).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase));
        }
        /// <summary>
        /// This does nothing here, since ContainsPoint reads the live points on every call; in
        /// Civil 3D, Update refreshes a group whose membership is out of date.
        /// </summary>
        public void Update() { }
    }

    public class PointGroupCollection : IEnumerable<ObjectId>
    {
        private readonly Database db;
        private readonly ObjectIdCollection ids = new ObjectIdCollection();
        public PointGroupCollection(Database db) { this.db = db; }
        private IEnumerable<ObjectId> Live => ids.Where(i => i.IsValid);
        public int Count => Live.Count();
        public ObjectId this[int index] => Live.ElementAt(index);
        public ObjectId Add(string name)
        {
            ObjectId id = db.Add(new PointGroup { Name = name });
            ids.Add(id);
            return id;
        }
        public IEnumerator<ObjectId> GetEnumerator() => Live.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
    #endregion

    #region surfaces
    public enum SurfaceBoundaryType { Outer, Hide, Show, DataClip }

    public class SurfaceBoundary
    {
        public string Name { get; set; }
        public SurfaceBoundaryType BoundaryType { get; set; }
        public bool NonDestructive { get; set; } = true;
        /// <summary>The boundary's outline: a Polyline or a Polyline3d.</summary>
        public Entity Entity { get; set; }
    }

    public class SurfaceBreakline
    {
        public string Name { get; set; }
        public double MidOrdinateDistance { get; set; } = 1;
        /// <summary>The breakline's 3D polylines (Polyline3d).</summary>
        public List<Entity> Entities { get; } = new List<Entity>();
    }

    public abstract class Surface : Entity
    {
        public string Name { get; set; }
        public ObjectId StyleId { get; set; }
        public List<SurfaceBoundary> Boundaries { get; } = new List<SurfaceBoundary>();
        /// <summary>The surface's points.</summary>
        public abstract List<Point3d> GetPoints();

        /// <summary>The TIN: a plain Delaunay triangulation of the points, cut by the outer, data clip and hide boundaries.</summary>
        public List<Point3d[]> GetTriangles()
        {
            List<Point3d> pts = GetPoints();
            // Breaklines add only their vertices, so the triangulation need not follow them as
            // edges, unlike Civil 3D, which forces breakline segments into the TIN.
            List<Point3d[]> tris = Geo.Delaunay(pts).Select(t => new[] { pts[t[0]], pts[t[1]], pts[t[2]] }).ToList();
            foreach (SurfaceBoundary b in Boundaries)
            {
                List<Point3d> poly = Geo.Vertices(b.Entity);
                // Show boundaries are skipped, so they do not restore triangles inside a hide
                // boundary as they do in Civil 3D.
                if (b.BoundaryType == SurfaceBoundaryType.Show || poly.Count < 3) continue;
                bool keepInside = b.BoundaryType != SurfaceBoundaryType.Hide;
                // Whole triangles are kept or dropped by where their centroid falls, so
                // NonDestructive is ignored and a boundary is not followed exactly; Civil 3D cuts
                // triangles along a non-destructive boundary.
                tris = tris.Where(t => Geo.Inside(poly, (t[0].X + t[1].X + t[2].X) / 3, (t[0].Y + t[1].Y + t[2].Y) / 3) == keepInside).ToList();
            }
            return tris;
        }

        /// <summary>The elevation at (x, y) on the TIN, NaN outside it.</summary>
        internal static double Elevation(List<Point3d[]> tris, double x, double y)
        {
            foreach (Point3d[] t in tris)
            {
                double d = (t[1].Y - t[2].Y) * (t[0].X - t[2].X) + (t[2].X - t[1].X) * (t[0].Y - t[2].Y);
                double a = ((t[1].Y - t[2].Y) * (x - t[2].X) + (t[2].X - t[1].X) * (y - t[2].Y)) / d;
                double b = ((t[2].Y - t[0].Y) * (x - t[2].X) + (t[0].X - t[2].X) * (y - t[2].Y)) / d;
                if (a >= -1e-9 && b >= -1e-9 && a + b <= 1 + 1e-9) return a * t[0].Z + b * t[1].Z + (1 - a - b) * t[2].Z;
            }
            return double.NaN;
        }
    }

    public class TinSurface : Surface
    {
        public List<Point3d> Vertices { get; } = new List<Point3d>();
        public List<SurfaceBreakline> Breaklines { get; } = new List<SurfaceBreakline>();
        public override List<Point3d> GetPoints() => new List<Point3d>(Vertices);

        public static ObjectId Create(Database database, string name)
        {
            ObjectId id = database.Add(new TinSurface { Name = name });
            CivilDocument.GetCivilDocument(database).Surfaces.Add(id);
            return id;
        }
        /// <summary>Adds points; a point at the x, y of an existing one replaces it.</summary>
        public void AddVertices(Point3dCollection points)
        {
            foreach (Point3d p in points)
            {
                int i = Vertices.FindIndex(v => Math.Abs(v.X - p.X) < 1e-9 && Math.Abs(v.Y - p.Y) < 1e-9);
                if (i >= 0) Vertices[i] = p; else Vertices.Add(p);
            }
        }
        /// <summary>Adds a breakline; its vertices become points of the surface.</summary>
        public void AddBreakline(SurfaceBreakline breakline)
        {
            Breaklines.Add(breakline);
            Point3dCollection pts = new Point3dCollection();
            foreach (Entity e in breakline.Entities) foreach (Point3d p in Geo.Vertices(e)) pts.Add(p);
            AddVertices(pts);
        }
    }

    /// <summary>A volume surface: at the points of both surfaces, the comparison's elevation less the base's.</summary>
    public class TinVolumeSurface : Surface
    {
        public ObjectId BaseSurfaceId { get; set; }
        public ObjectId ComparisonSurfaceId { get; set; }
        public static ObjectId Create(string name, ObjectId baseSurfaceId, ObjectId comparisonSurfaceId)
        {
            Database db = baseSurfaceId.Database;
            ObjectId id = db.Add(new TinVolumeSurface { Name = name, BaseSurfaceId = baseSurfaceId, ComparisonSurfaceId = comparisonSurfaceId });
            CivilDocument.GetCivilDocument(db).Surfaces.Add(id);
            return id;
        }
        public override List<Point3d> GetPoints()
        {
            Surface b = (Surface)BaseSurfaceId.GetObject(OpenMode.ForRead), c = (Surface)ComparisonSurfaceId.GetObject(OpenMode.ForRead);
            List<Point3d> res = new List<Point3d>();
            List<Point3d[]> bt = b.GetTriangles(), ct = c.GetTriangles();
            foreach (Point3d p in b.GetPoints().Concat(c.GetPoints()))
            {
                double z = Elevation(ct, p.X, p.Y) - Elevation(bt, p.X, p.Y);
                if (!double.IsNaN(z) && !res.Any(r => Math.Abs(r.X - p.X) < 1e-9 && Math.Abs(r.Y - p.Y) < 1e-9)) res.Add(new Point3d(p.X, p.Y, z));
            }
            return res;
        }
    }
    #endregion

    #region sites and parcels
    public class Site : Entity
    {
        public string Name { get; set; }
        public ObjectIdCollection Alignments { get; } = new ObjectIdCollection();
        public ObjectIdCollection Parcels { get; } = new ObjectIdCollection();
        public ObjectIdCollection ParcelSegments { get; } = new ObjectIdCollection();
        public static ObjectId Create(CivilDocument document, string name)
        {
            ObjectId id = document.Database.Add(new Site { Name = name });
            document.Sites.Add(id);
            return id;
        }
        public ObjectIdCollection GetAlignmentIds() => CivilDocument.Live(Alignments);
        public ObjectIdCollection GetParcelIds() => CivilDocument.Live(Parcels);
        public ObjectIdCollection GetParcelSegmentIds() => CivilDocument.Live(ParcelSegments);

        /// <summary>Adds a segment to the site; segments that close a loop (or a closed one) make a new parcel, which is returned (else null).</summary>
        public Parcel AddSegment(ParcelSegment segment)
        {
            while (segment.Bulges.Count < segment.Vertices.Count) segment.Bulges.Add(0);
            if (segment.Closed && segment.Vertices.Count > 1 && Geo.Dist(segment.Vertices[0], segment.Vertices[segment.Vertices.Count - 1]) < 1e-6)
            { segment.Vertices.RemoveAt(segment.Vertices.Count - 1); segment.Bulges.RemoveAt(segment.Bulges.Count - 1); }
            ParcelSegments.Add(Database.Add(segment));
            HashSet<ObjectId> used = new HashSet<ObjectId>(GetParcelIds().SelectMany(p => ((Parcel)p.GetObject(OpenMode.ForRead)).SegmentIds));
            List<ParcelSegment> free = GetParcelSegmentIds().Where(i => !used.Contains(i)).Select(i => (ParcelSegment)i.GetObject(OpenMode.ForRead)).ToList();
            List<ParcelSegment> loop = new List<ParcelSegment> { segment };
            Parcel parcel = new Parcel();
            parcel.Vertices.AddRange(segment.Vertices);
            parcel.Bulges.AddRange(segment.Bulges);
            if (!segment.Closed)
            {
                free.Remove(segment);
                while (Geo.Dist(parcel.Vertices[0], parcel.Vertices[parcel.Vertices.Count - 1]) > 1e-6)
                {
                    Point3d end = parcel.Vertices[parcel.Vertices.Count - 1];
                    ParcelSegment next = free.FirstOrDefault(s => !s.Closed && (Geo.Dist(s.Vertices[0], end) < 1e-6 || Geo.Dist(s.Vertices[s.Vertices.Count - 1], end) < 1e-6));
                    if (next == null) return null;
                    free.Remove(next);
                    loop.Add(next);
                    bool reverse = Geo.Dist(next.Vertices[0], end) >= 1e-6;
                    List<Point3d> v = new List<Point3d>(next.Vertices);
                    List<double> bu = new List<double>(next.Bulges);
                    if (reverse) { v.Reverse(); bu.Reverse(); bu = bu.Skip(1).Select(x => -x).Concat(new[] { 0.0 }).ToList(); }
                    parcel.Bulges[parcel.Bulges.Count - 1] = bu[0];
                    parcel.Vertices.AddRange(v.Skip(1));
                    parcel.Bulges.AddRange(bu.Skip(1));
                }
                parcel.Vertices.RemoveAt(parcel.Vertices.Count - 1);
                parcel.Bulges.RemoveAt(parcel.Bulges.Count - 1);
            }
            parcel.SegmentIds.AddRange(loop.Select(s => s.ObjectId));
            parcel.Number = GetParcelIds().Count + 1;
            parcel.SiteId = ObjectId;
            Parcels.Add(Database.Add(parcel));
            return parcel;
        }
    }

    /// <summary>A parcel line: vertices with a bulge each (tan of a quarter of the arc angle to the next vertex, 0 for a line).</summary>
    public class ParcelSegment : Entity
    {
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        public List<Point3d> Vertices { get; } = new List<Point3d>();
        public List<double> Bulges { get; } = new List<double>();
        public bool Closed { get; set; }
    }

    /// <summary>A parcel: the closed outline made by its segments. Without a name of its own it takes its first segment's name.</summary>
    public class Parcel : Entity
    {
        private string name;
        public string Name
        {
            get => !string.IsNullOrEmpty(name) ? name : SegmentIds.Where(i => i.IsValid).Select(i => ((ParcelSegment)i.GetObject(OpenMode.ForRead)).Name)
                .FirstOrDefault(n => !string.IsNullOrEmpty(n)) ?? "Property : " + Number;
            set => name = value;
        }
        public bool HasOwnName => !string.IsNullOrEmpty(name);
        public string Description { get; set; } = "";
        public int Number { get; set; }
        public ObjectId SiteId { get; set; }
        public List<ObjectId> SegmentIds { get; } = new List<ObjectId>();
        public List<Point3d> Vertices { get; } = new List<Point3d>();
        public List<double> Bulges { get; } = new List<double>();
        public double Area
        {
            get
            {
                double a = 0;
                for (int i = 0; i < Vertices.Count; i++)
                {
                    Point3d p = Vertices[i], q = Vertices[(i + 1) % Vertices.Count];
                    a += (p.X * q.Y - q.X * p.Y) / 2;
                    double b = Bulges.Count > i ? Bulges[i] : 0, c = Geo.Dist(p, q), th = 4 * Math.Atan(b);
                    if (b != 0) a += Math.Sign(b) * (c / (2 * Math.Sin(Math.Abs(th) / 2))) * (c / (2 * Math.Sin(Math.Abs(th) / 2))) * (Math.Abs(th) - Math.Sin(Math.Abs(th))) / 2;
                }
                return Math.Abs(a);
            }
        }
    }
    #endregion

    #region alignments
    public enum AlignmentEntityType
    {
        Line, Arc, Spiral, SpiralCurveSpiral, SpiralLineSpiral, SpiralLine, LineSpiral, SpiralCurve, CurveSpiral,
        SpiralSpiralCurveSpiralSpiral, SpiralCurveSpiralCurveSpiral, SpiralCurveSpiralSpiralCurveSpiral, SpiralSpiral,
        SpiralSpiralCurve, CurveSpiralSpiral, CurveLineCurve, CurveReverseCurve, CurveCurveReverseCurve
    }

    public abstract class AlignmentSubEntity
    {
        public Point2d StartPoint { get; protected set; }
        public Point2d EndPoint { get; protected set; }
        public double Length { get; protected set; }
        public double StartStation { get; internal set; }
    }

    /// <summary>Directions are azimuths: radians clockwise from north (+Y), in [0, 2 pi).</summary>
    public class AlignmentSubEntityLine : AlignmentSubEntity
    {
        public AlignmentSubEntityLine(Point2d start, Point2d end) { StartPoint = start; EndPoint = end; Length = start.GetDistanceTo(end); }
        public double Direction => Geo.Angle(StartPoint, EndPoint);
    }

    public class AlignmentSubEntityArc : AlignmentSubEntity
    {
        public AlignmentSubEntityArc(Point2d start, Point2d end, Point2d center, bool clockwise)
        {
            StartPoint = start; EndPoint = end; CenterPoint = center; Clockwise = clockwise;
            Radius = center.GetDistanceTo(start);
            double sweep = Geo.Norm(clockwise ? Geo.Angle(center, end) - Geo.Angle(center, start) : Geo.Angle(center, start) - Geo.Angle(center, end));
            Delta = sweep == 0 ? 2 * Math.PI : sweep;
            Length = Radius * Delta;
        }
        public Point2d CenterPoint { get; }
        public bool Clockwise { get; }
        public double Radius { get; }
        public double Delta { get; }
        public double StartDirection => Geo.Norm(Geo.Angle(CenterPoint, StartPoint) + (Clockwise ? 1 : -1) * Math.PI / 2);
        public double EndDirection => Geo.Norm(Geo.Angle(CenterPoint, EndPoint) + (Clockwise ? 1 : -1) * Math.PI / 2);
        public Point2d PIPoint => Geo.Intersect(StartPoint, StartDirection, EndPoint, EndDirection);
    }

    /// <summary>A spiral from its start, start direction, length and radii (infinity for a tangent side); curvature changes linearly.</summary>
    public class AlignmentSubEntitySpiral : AlignmentSubEntity
    {
        public AlignmentSubEntitySpiral(Point2d start, double startDirection, double length, double radiusIn, double radiusOut, bool clockwise, SpiralType type)
        {
            StartPoint = start; StartDirection = startDirection; Length = length; RadiusIn = radiusIn; RadiusOut = radiusOut; Clockwise = clockwise; SpiralDefinition = type;
            double k0 = 1 / radiusIn, k1 = 1 / radiusOut, sg = clockwise ? 1 : -1, x = start.X, y = start.Y;
            // Curvature always changes linearly with length here, giving a clothoid whatever
            // SpiralDefinition holds; in Civil 3D a Bloss or sinusoidal spiral has curvature that
            // is not linear in length, so its end point and end direction differ from these.
            Func<double, double> th = s => startDirection + sg * (k0 * s + (k1 - k0) * s * s / (2 * length));
            int n = 200;
            double h = length / n;
            for (int i = 0; i < n; i++)
            {
                double a = th(i * h), m = th(i * h + h / 2), b = th(i * h + h);
                x += h / 6 * (Math.Sin(a) + 4 * Math.Sin(m) + Math.Sin(b));
                y += h / 6 * (Math.Cos(a) + 4 * Math.Cos(m) + Math.Cos(b));
            }
            EndPoint = new Point2d(x, y);
            EndDirection = Geo.Norm(th(length));
            A = Math.Sqrt(length / Math.Abs(k1 - k0));
        }
        public double StartDirection { get; }
        public double EndDirection { get; }
        public double RadiusIn { get; }
        public double RadiusOut { get; }
        public bool Clockwise { get; }
        public double A { get; }
        public SpiralType SpiralDefinition { get; }
        public Point2d SPIPoint => Geo.Intersect(StartPoint, StartDirection, EndPoint, EndDirection);
    }

    /// <summary>An alignment entity: one or more sub-entities in fixed slots (a missing one is null).</summary>
    public class AlignmentEntity
    {
        internal AlignmentSubEntity[] Slots;
        internal AlignmentEntityCollection Owner;
        public AlignmentEntityType EntityType { get; internal set; }
        public int EntityId { get; internal set; }
        public int EntityBefore => Owner.Neighbour(this, -1);
        public int EntityAfter => Owner.Neighbour(this, 1);
        public int SubEntityCount => Slots.Count(s => s != null);
        public AlignmentSubEntity this[int index] => Slots.Where(s => s != null).ElementAt(index);
        public double Length => Slots.Where(s => s != null).Sum(s => s.Length);
        public double StartStation => Slots.First(s => s != null).StartStation;

        private static readonly Type L = typeof(AlignmentSubEntityLine), C = typeof(AlignmentSubEntityArc), S = typeof(AlignmentSubEntitySpiral);
        /// <summary>Makes the entity of the given type; the sub-entities fill its slots in order, each in the next slot of its kind.</summary>
        public static AlignmentEntity Create(AlignmentEntityType type, params AlignmentSubEntity[] subs)
        {
            AlignmentEntity e; Type[] kinds;
            switch (type)
            {
                case AlignmentEntityType.Line: e = new AlignmentLine(); kinds = new[] { L }; break;
                case AlignmentEntityType.Arc: e = new AlignmentArc(); kinds = new[] { C }; break;
                case AlignmentEntityType.Spiral: e = new AlignmentSpiral(); kinds = new[] { S }; break;
                case AlignmentEntityType.SpiralLineSpiral: case AlignmentEntityType.SpiralLine: case AlignmentEntityType.LineSpiral:
                    e = new AlignmentSTS(); kinds = new[] { S, L, S }; break;
                case AlignmentEntityType.SpiralSpiralCurveSpiralSpiral: case AlignmentEntityType.SpiralSpiralCurve:
                    e = new AlignmentSSCSS(); kinds = new[] { S, S, C, S, S }; break;
                case AlignmentEntityType.SpiralCurveSpiralCurveSpiral: e = new AlignmentSCSCS(); kinds = new[] { S, C, S, C, S }; break;
                case AlignmentEntityType.CurveLineCurve: e = new AlignmentCTC(); kinds = new[] { C, L, C }; break;
                case AlignmentEntityType.CurveReverseCurve: e = new AlignmentCRC(); kinds = new[] { C, C }; break;
                case AlignmentEntityType.CurveCurveReverseCurve: e = new AlignmentCCRC(); kinds = new[] { C, C, C }; break;
                default: e = new AlignmentSCS(); kinds = new[] { S, C, S }; break;
            }
            e.EntityType = type;
            e.Slots = new AlignmentSubEntity[kinds.Length];
            int at = 0;
            foreach (AlignmentSubEntity sub in subs)
            {
                while (at < kinds.Length && kinds[at] != sub.GetType()) at++;
                if (at == kinds.Length) throw new ArgumentException("Sub-entities do not fit " + type);
                e.Slots[at++] = sub;
            }
            return e;
        }
        protected T Slot<T>(int i) where T : AlignmentSubEntity => (T)Slots[i];
    }

    public class AlignmentLine : AlignmentEntity
    {
        private AlignmentSubEntityLine E => Slot<AlignmentSubEntityLine>(0);
        public Point2d StartPoint => E.StartPoint;
        public Point2d EndPoint => E.EndPoint;
        public double Direction => E.Direction;
    }

    public class AlignmentArc : AlignmentEntity
    {
        private AlignmentSubEntityArc E => Slot<AlignmentSubEntityArc>(0);
        public Point2d StartPoint => E.StartPoint;
        public Point2d EndPoint => E.EndPoint;
        public Point2d CenterPoint => E.CenterPoint;
        public Point2d PIPoint => E.PIPoint;
        public double Radius => E.Radius;
        public bool Clockwise => E.Clockwise;
        public double StartDirection => E.StartDirection;
        public double EndDirection => E.EndDirection;
    }

    public class AlignmentSpiral : AlignmentEntity
    {
        private AlignmentSubEntitySpiral E => Slot<AlignmentSubEntitySpiral>(0);
        public Point2d StartPoint => E.StartPoint;
        public Point2d EndPoint => E.EndPoint;
        public Point2d SPIPoint => E.SPIPoint;
        public double StartDirection => E.StartDirection;
        public double A => E.A;
        public double RadiusIn => E.RadiusIn;
        public double RadiusOut => E.RadiusOut;
        public SpiralType SpiralDefinition => E.SpiralDefinition;
    }

    public class AlignmentSCS : AlignmentEntity
    {
        public AlignmentSubEntitySpiral SpiralIn => Slot<AlignmentSubEntitySpiral>(0);
        public AlignmentSubEntityArc Arc => Slot<AlignmentSubEntityArc>(1);
        public AlignmentSubEntitySpiral SpiralOut => Slot<AlignmentSubEntitySpiral>(2);
    }

    public class AlignmentSTS : AlignmentEntity
    {
        public AlignmentSubEntitySpiral SpiralIn => Slot<AlignmentSubEntitySpiral>(0);
        public AlignmentSubEntityLine Tangent => Slot<AlignmentSubEntityLine>(1);
        public AlignmentSubEntitySpiral SpiralOut => Slot<AlignmentSubEntitySpiral>(2);
    }

    public class AlignmentSSCSS : AlignmentEntity
    {
        public AlignmentSubEntitySpiral Spiral1 => Slot<AlignmentSubEntitySpiral>(0);
        public AlignmentSubEntitySpiral Spiral2 => Slot<AlignmentSubEntitySpiral>(1);
        public AlignmentSubEntityArc Arc => Slot<AlignmentSubEntityArc>(2);
        public AlignmentSubEntitySpiral Spiral3 => Slot<AlignmentSubEntitySpiral>(3);
        public AlignmentSubEntitySpiral Spiral4 => Slot<AlignmentSubEntitySpiral>(4);
    }

    public class AlignmentSCSCS : AlignmentEntity
    {
        public AlignmentSubEntitySpiral Spiral1 => Slot<AlignmentSubEntitySpiral>(0);
        public AlignmentSubEntityArc Arc1 => Slot<AlignmentSubEntityArc>(1);
        public AlignmentSubEntitySpiral Spiral2 => Slot<AlignmentSubEntitySpiral>(2);
        public AlignmentSubEntityArc Arc2 => Slot<AlignmentSubEntityArc>(3);
        public AlignmentSubEntitySpiral Spiral3 => Slot<AlignmentSubEntitySpiral>(4);
    }

    public class AlignmentCTC : AlignmentEntity
    {
        public AlignmentSubEntityArc Arc1 => Slot<AlignmentSubEntityArc>(0);
        public AlignmentSubEntityLine Tangent => Slot<AlignmentSubEntityLine>(1);
        public AlignmentSubEntityArc Arc2 => Slot<AlignmentSubEntityArc>(2);
    }

    public class AlignmentCRC : AlignmentEntity
    {
        public AlignmentSubEntityArc Arc1 => Slot<AlignmentSubEntityArc>(0);
        public AlignmentSubEntityArc Arc2 => Slot<AlignmentSubEntityArc>(1);
    }

    public class AlignmentCCRC : AlignmentEntity
    {
        public AlignmentSubEntityArc Arc1 => Slot<AlignmentSubEntityArc>(0);
        public AlignmentSubEntityArc Arc2 => Slot<AlignmentSubEntityArc>(1);
        public AlignmentSubEntityArc Arc3 => Slot<AlignmentSubEntityArc>(2);
    }

    /// <summary>The entities of an alignment in station order; ids count from 1; stations follow from the lengths.</summary>
    public class AlignmentEntityCollection : IEnumerable<AlignmentEntity>
    {
        private readonly List<AlignmentEntity> items = new List<AlignmentEntity>();
        private readonly Alignment owner;
        private int nextId = 1;
        public AlignmentEntityCollection(Alignment owner) { this.owner = owner; }
        public int Count => items.Count;
        public AlignmentEntity this[int index] => items[index];
        public int FirstEntity => items.Count > 0 ? items[0].EntityId : throw new InvalidOperationException("No entities");
        public AlignmentEntity EntityAtId(int id) => items.FirstOrDefault(e => e.EntityId == id) ?? throw new ArgumentException("No entity " + id);
        internal int Neighbour(AlignmentEntity e, int step)
        {
            int i = items.IndexOf(e) + step;
            return i >= 0 && i < items.Count ? items[i].EntityId : throw new InvalidOperationException("No entity there");
        }
        public AlignmentEntity Add(AlignmentEntity e)
        {
            e.Owner = this;
            e.EntityId = nextId++;
            items.Add(e);
            Restation();
            return e;
        }
        public AlignmentLine AddFixedLine(Point3d startPoint, Point3d endPoint) =>
            (AlignmentLine)Add(AlignmentEntity.Create(AlignmentEntityType.Line, new AlignmentSubEntityLine(new Point2d(startPoint.X, startPoint.Y), new Point2d(endPoint.X, endPoint.Y))));
        internal void Restation()
        {
            double sta = owner.StartingStation;
            foreach (AlignmentSubEntity s in items.SelectMany(e => e.Slots).Where(s => s != null)) { s.StartStation = sta; sta += s.Length; }
        }
        public IEnumerator<AlignmentEntity> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public class Alignment : Entity
    {
        private double startingStation;
        public Alignment() { Entities = new AlignmentEntityCollection(this); }
        public string Name { get; set; }
        public ObjectId SiteId { get; set; }
        public ObjectId StyleId { get; set; }
        public ObjectId LabelSetStyleId { get; set; }
        public ObjectId LayerId { get; set; }
        public AlignmentEntityCollection Entities { get; }
        public ObjectIdCollection Profiles { get; } = new ObjectIdCollection();
        public string SiteName => SiteId.IsValid ? ((Site)SiteId.GetObject(OpenMode.ForRead)).Name : "";
        public double StartingStation { get => startingStation; set { startingStation = value; Entities.Restation(); } }
        public double Length => Entities.Sum(e => e.Length);
        public ObjectIdCollection GetProfileIds() => CivilDocument.Live(Profiles);

        /// <summary>Adds a profile of this alignment to the drawing.</summary>
        public ObjectId AddProfile(Profile profile)
        {
            profile.AlignmentId = ObjectId;
            ObjectId id = Database.Add(profile);
            Profiles.Add(id);
            return id;
        }

        public static ObjectId Create(CivilDocument document, string alignmentName, string siteName, string layerName, string styleName, string labelSetName)
        {
            ObjectId site = string.IsNullOrEmpty(siteName) ? ObjectId.Null
                : document.GetSiteIds().FirstOrDefault(s => ((Site)s.GetObject(OpenMode.ForRead)).Name == siteName);
            if (site.IsNull && !string.IsNullOrEmpty(siteName)) throw new ArgumentException("No site named " + siteName);
            // The layerName argument is ignored and the alignment always goes on layer 0, unlike
            // Civil 3D, which puts it on the named layer.
            return Create(document, alignmentName, site, document.Database.LayerZero, document.Styles.AlignmentStyles[styleName],
                document.Styles.LabelSetStyles.AlignmentLabelSetStyles[labelSetName]);
        }

        public static ObjectId Create(CivilDocument document, string alignmentName, ObjectId siteId, ObjectId layerId, ObjectId styleId, ObjectId labelSetId)
        {
            Alignment a = new Alignment { Name = alignmentName, SiteId = siteId, LayerId = layerId, StyleId = styleId, LabelSetStyleId = labelSetId };
            ObjectId id = document.Database.Add(a);
            if (siteId.IsNull) document.SitelessAlignments.Add(id);
            else ((Site)siteId.GetObject(OpenMode.ForWrite)).Alignments.Add(id);
            return id;
        }
    }
    #endregion

    #region profiles
    public enum ProfileType { EG, FG, Superimposed }
    public enum VerticalCurveType { None, Circular, Parabola, AsymmetricParabola }

    /// <summary>A PVI; its curve (if any) has a type, a length and, for a circular curve, a radius.</summary>
    public class ProfilePVI
    {
        internal Profile Owner;
        public double Station { get; set; }
        public double Elevation { get; set; }
        public VerticalCurveType CurveType { get; set; }
        public double CurveLength { get; set; }
        /// <summary>For an asymmetric parabola: the length after the PVI (CurveLength is the one before).</summary>
        public double CurveLength2 { get; set; }
        private double radius;
        /// <summary>For a parabola: the curve length per unit change of grade.</summary>
        public double Radius
        {
            get => CurveType == VerticalCurveType.Parabola && radius == 0 && GradeOut != GradeIn ? CurveLength / Math.Abs(GradeOut - GradeIn) : radius;
            set => radius = value;
        }
        private double Grade(int step)
        {
            List<ProfilePVI> p = Owner.PVIs;
            int i = p.IndexOf(this), j = i + step;
            return j < 0 || j >= p.Count ? 0 : (p[Math.Max(i, j)].Elevation - p[Math.Min(i, j)].Elevation) / (p[Math.Max(i, j)].Station - p[Math.Min(i, j)].Station);
        }
        public double GradeIn => Grade(-1);
        public double GradeOut => Grade(1);
        public bool IsCrest => GradeOut < GradeIn;
    }

    public class Profile : Entity
    {
        public string Name { get; set; }
        public ProfileType ProfileType { get; set; }
        public ObjectId AlignmentId { get; set; }
        public ObjectId StyleId { get; set; }
        public List<ProfilePVI> PVIs { get; } = new List<ProfilePVI>();
        public ProfilePVI AddPVI(double station, double elevation)
        {
            ProfilePVI p = new ProfilePVI { Owner = this, Station = station, Elevation = elevation };
            PVIs.Add(p);
            PVIs.Sort((a, b) => a.Station.CompareTo(b.Station));
            return p;
        }
    }
    #endregion

    #region corridors
    public class FeatureLinePoint
    {
        public FeatureLinePoint(Point3d xyz, bool isBreak) { XYZ = xyz; IsBreak = isBreak; }
        public Point3d XYZ { get; }
        public bool IsBreak { get; }
    }
    public class FeatureLinePointCollection : List<FeatureLinePoint> { }
    public class CorridorFeatureLine
    {
        public string CodeName { get; set; }
        public FeatureLinePointCollection FeatureLinePoints { get; } = new FeatureLinePointCollection();
    }
    public class FeatureLineCollection : List<CorridorFeatureLine> { }
    public class FeatureLineCollectionMap : List<FeatureLineCollection> { }
    public class BaselineFeatureLines { public FeatureLineCollectionMap FeatureLineCollectionMap { get; } = new FeatureLineCollectionMap(); }
    public class Baseline
    {
        public ObjectId AlignmentId { get; set; }
        public ObjectId ProfileId { get; set; }
        public double StartStation { get; set; }
        public double EndStation { get; set; }
        public BaselineFeatureLines MainBaselineFeatureLines { get; } = new BaselineFeatureLines();
    }
    public class BaselineCollection : List<Baseline> { }
    public class CorridorSurface { public string Name { get; set; } }
    public class CorridorSurfaceCollection : List<CorridorSurface> { }

    /// <summary>
    /// A corridor here holds only the baselines, feature lines and surfaces that callers put in its
    /// lists; nothing is built from assemblies or regions and there is no rebuild, unlike a Civil
    /// 3D corridor.
    /// </summary>
    public class Corridor : Entity
    {
        public string Name { get; set; }
        public BaselineCollection Baselines { get; } = new BaselineCollection();
        public CorridorSurfaceCollection CorridorSurfaces { get; } = new CorridorSurfaceCollection();
    }

    public class CorridorCollection : IEnumerable<ObjectId>
    {
        private readonly Database db;
        private readonly ObjectIdCollection ids = new ObjectIdCollection();
        public CorridorCollection(Database db) { this.db = db; }
        public int Count => ids.Count(i => i.IsValid);
        public ObjectId Add(string corridorName)
        {
            ObjectId id = db.Add(new Corridor { Name = corridorName });
            ids.Add(id);
            return id;
        }
        public IEnumerator<ObjectId> GetEnumerator() => ids.Where(i => i.IsValid).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
    #endregion

    /// <summary>Plane geometry that the stand-in computes with.</summary>
    internal static class Geo
    {
        public static double Norm(double a) { a %= 2 * Math.PI; return a < 0 ? a + 2 * Math.PI : a; }
        /// <summary>The azimuth from one point to another: clockwise from north.</summary>
        public static double Angle(Point2d from, Point2d to) => Norm(Math.Atan2(to.X - from.X, to.Y - from.Y));
        public static double Dist(Point3d a, Point3d b) => Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
        public static Point2d Intersect(Point2d p, double dp, Point2d q, double dq)
        {
            double ux = Math.Sin(dp), uy = Math.Cos(dp), vx = Math.Sin(dq), vy = Math.Cos(dq), det = ux * vy - uy * vx;
            if (Math.Abs(det) < 1e-12) return new Point2d((p.X + q.X) / 2, (p.Y + q.Y) / 2);
            double t = ((q.X - p.X) * vy - (q.Y - p.Y) * vx) / det;
            return new Point2d(p.X + t * ux, p.Y + t * uy);
        }
        public static List<Point3d> Vertices(Entity e) =>
            e is Polyline p ? p.Vertices : e is Polyline3d p3 ? p3.Vertices : new List<Point3d>();
        public static bool Inside(List<Point3d> poly, double x, double y)
        {
            bool c = false;
            for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
                if ((poly[i].Y > y) != (poly[j].Y > y) && x < (poly[j].X - poly[i].X) * (y - poly[i].Y) / (poly[j].Y - poly[i].Y) + poly[i].X) c = !c;
            return c;
        }

        /// <summary>Bowyer-Watson triangulation; returns counterclockwise index triples.</summary>
        public static List<int[]> Delaunay(List<Point3d> pts)
        {
            List<int[]> tris = new List<int[]>();
            int n = pts.Count;
            if (n < 3) return tris;
            double minX = pts.Min(p => p.X), minY = pts.Min(p => p.Y), d = Math.Max(pts.Max(p => p.X) - minX, pts.Max(p => p.Y) - minY) + 1;
            List<Point2d> p2 = pts.Select(p => new Point2d(p.X, p.Y)).ToList();
            p2.Add(new Point2d(minX - 20 * d, minY - 20 * d)); p2.Add(new Point2d(minX + 40 * d, minY - 20 * d)); p2.Add(new Point2d(minX - 20 * d, minY + 40 * d));
            tris.Add(new[] { n, n + 1, n + 2 });
            for (int i = 0; i < n; i++)
            {
                List<int[]> bad = tris.Where(t => InCircle(p2[t[0]], p2[t[1]], p2[t[2]], p2[i])).ToList();
                List<int[]> edges = bad.SelectMany(t => new[] { new[] { t[0], t[1] }, new[] { t[1], t[2] }, new[] { t[2], t[0] } }).ToList();
                edges = edges.Where(e => edges.Count(f => (f[0] == e[0] && f[1] == e[1]) || (f[0] == e[1] && f[1] == e[0])) == 1).ToList();
                tris.RemoveAll(bad.Contains);
                tris.AddRange(edges.Select(e => new[] { e[0], e[1], i }));
            }
            return tris.Where(t => t.All(k => k < n) && Math.Abs(Cross(p2[t[0]], p2[t[1]], p2[t[2]])) > 1e-12).ToList();
        }
        private static double Cross(Point2d a, Point2d b, Point2d c) => (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
        private static bool InCircle(Point2d a, Point2d b, Point2d c, Point2d p)
        {
            double ax = a.X - p.X, ay = a.Y - p.Y, bx = b.X - p.X, by = b.Y - p.Y, cx = c.X - p.X, cy = c.Y - p.Y;
            double det = (ax * ax + ay * ay) * (bx * cy - cx * by) - (bx * bx + by * by) * (ax * cy - cx * ay) + (cx * cx + cy * cy) * (ax * by - bx * ay);
            return Cross(a, b, c) > 0 ? det > 0 : det < 0;
        }
    }
}

namespace Civil3DStandIn
{
    /// <summary>A node of a survey figure: a line to (X, Y, Z), or an arc when Bulge is not 0.</summary>
    public class SurveyFigureNode
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double Bulge { get; set; }
        public double Radius { get; set; }
        public double CenterX { get; set; }
        public double CenterY { get; set; }
    }

    public class SurveyFigure
    {
        public string Name { get; set; }
        public List<SurveyFigureNode> Nodes { get; } = new List<SurveyFigureNode>();
        /// <summary>The figure's 3D polyline in the drawing, once added to it.</summary>
        public ObjectId EntityId { get; set; }
        public bool IsInDrawing => EntityId.IsValid;
        public ObjectId AddToDrawing(Database db)
        {
            if (IsInDrawing) EntityId.GetObject(OpenMode.ForWrite).Erase();
            Polyline3d p = new Polyline3d();
            p.Vertices.AddRange(Nodes.Select(n => new Point3d(n.X, n.Y, n.Z)));
            return EntityId = db.AddToModelSpace(p);
        }
    }

    public class SurveyProject
    {
        public string Name { get; set; }
        public bool IsOpen { get; set; }
        public List<SurveyFigure> Figures { get; } = new List<SurveyFigure>();
    }
}
