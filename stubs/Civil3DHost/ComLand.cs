// Stand-in for Civil 3D's Land COM objects (AeccXUiLand / AeccXLand): the application, the document and its points, point groups,
// styles, surfaces, sites, parcels, alignments and profiles, wrapping the drawing that the .NET API stand-in holds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.DatabaseServices.Styles;
using App = Autodesk.AutoCAD.ApplicationServices.Application;
using Document = Autodesk.AutoCAD.ApplicationServices.Document;
using VCT = Autodesk.Civil.DatabaseServices.VerticalCurveType;

namespace Civil3DHost
{
    public class LandApp : ComObject
    {
        public override string Kinds => "AeccApplication IAeccApplication";
        public LandDoc ActiveDocument => App.DocumentManager.MdiActiveDocument is Document d ? Of(d.Database, () => new LandDoc(d.Database)) : null;
    }

    public class LandDoc : ComObject
    {
        private readonly Database db;
        public LandDoc(Database db) { this.db = db; }
        public override string Kinds => "AeccDocument IAeccDocument";
        private CivilDocument Civ => CivilDocument.GetCivilDocument(db);
        private static T Get<T>(ObjectId id) where T : class => id.GetObject(OpenMode.ForRead) as T;
        private ComList pointStyles, surfaceStyles, siteless;

        public AeccPoints Points => Of(Civ.CogoPoints, () => new AeccPoints(Civ));
        public AeccPointGroups PointGroups => Of(Civ.PointGroups, () => new AeccPointGroups(Civ));
        public ComList PointStyles => pointStyles ?? (pointStyles = new ComList("AeccPointStyles IAeccPointStyles",
            () => Civ.Styles.PointStyles.Select(i => AeccStyle.Of(Get<StyleBase>(i)))));
        public ComList SurfaceStyles => surfaceStyles ?? (surfaceStyles = new ComList("AeccSurfaceStyles IAeccSurfaceStyles",
            () => Civ.Styles.SurfaceStyles.Select(i => AeccStyle.Of(Get<StyleBase>(i)))));
        public AeccSurfaces Surfaces => Of(Civ.Surfaces, () => new AeccSurfaces(Civ));
        public AeccSites Sites => Of(Civ.Sites, () => new AeccSites(Civ));
        public ComList AlignmentsSiteless => siteless ?? (siteless = new ComList("AeccAlignmentsSiteless IAeccAlignmentsSiteless",
            () => Civ.GetSitelessAlignmentIds().Select(i => AeccAlignment.Of(Get<Alignment>(i)))));
    }

    public class AeccStyle : ComObject
    {
        public static AeccStyle Of(StyleBase s) => Of(s, () => new AeccStyle { Model = s });
        public StyleBase Model { get; private set; }
        public override string Kinds => (Model is PointStyle ? "AeccPointStyle IAeccPointStyle " : "AeccSurfaceStyle ") + "IAeccStyle";
        public string Name => Model.Name;
    }

    #region points and groups
    public class AeccPoints : ComList
    {
        private readonly CivilDocument civ;
        public AeccPoints(CivilDocument civ) : base("AeccPoints IAeccPoints") { this.civ = civ; }
        protected override IEnumerable<ComObject> Items => civ.CogoPoints.Select(i => AeccPoint.Of((CogoPoint)i.GetObject(OpenMode.ForRead)));
        public AeccPoint Add(object location)
        {
            double[] v = (double[])location;
            return AeccPoint.Of((CogoPoint)civ.CogoPoints.Add(new Point3d(v[0], v[1], v[2]), true).GetObject(OpenMode.ForRead));
        }
    }

    public class AeccPoint : ComObject
    {
        public static AeccPoint Of(CogoPoint p) => Of(p, () => new AeccPoint { Model = p });
        public CogoPoint Model { get; private set; }
        public override string Kinds => "AeccPoint IAeccPoint";
        public string Name { get => Model.PointName; set => Model.PointName = value; }
        public int Number => (int)Model.PointNumber;
        public double Easting => Model.Easting;
        public double Northing => Model.Northing;
        public double Elevation => Model.Elevation;
        public string RawDescription { get => Model.RawDescription; set => Model.RawDescription = value; }
        public string Description { get => Model.RawDescription; set => Model.RawDescription = value; }
        public string FullDescription => Model.FullDescription;
        public object Style
        {
            get => Model.StyleId.IsValid ? AeccStyle.Of((StyleBase)Model.StyleId.GetObject(OpenMode.ForRead)) : null;
            set => Model.StyleId = ((AeccStyle)value).Model.ObjectId;
        }
        public AcadHyperlinks Hyperlinks => Of(Model.Hyperlinks, () => new AcadHyperlinks(Model.Hyperlinks));
    }

    public class AeccPointGroups : ComList
    {
        private readonly CivilDocument civ;
        public AeccPointGroups(CivilDocument civ) : base("AeccPointGroups IAeccPointGroups") { this.civ = civ; }
        protected override IEnumerable<ComObject> Items => civ.PointGroups.Select(i => AeccPointGroup.Of((PointGroup)i.GetObject(OpenMode.ForRead)));
        public AeccPointGroup Add(string name) => AeccPointGroup.Of((PointGroup)civ.PointGroups.Add(name).GetObject(OpenMode.ForRead));
        public void Remove(object index) => ((AeccPointGroup)Item(index)).Model.Erase();
    }

    public class AeccPointGroup : ComObject
    {
        public static AeccPointGroup Of(PointGroup g) => Of(g, () => new AeccPointGroup { Model = g });
        public PointGroup Model { get; private set; }
        public override string Kinds => "AeccPointGroup IAeccPointGroup";
        public string Name => Model.Name;
        private QueryBuilder qb;
        public QueryBuilder QueryBuilder => qb ?? (qb = new QueryBuilder { Group = Model });
        public bool ContainsPoint(int pointNumber) => Model.ContainsPoint((uint)pointNumber);
        public void Update() => Model.Update();
    }

    public class QueryBuilder : ComObject
    {
        public PointGroup Group;
        public override string Kinds => "AeccPointGroupQueryBuilder IAeccPointGroupQueryBuilder";
        public string IncludeNames { get => Group.IncludeNames; set => Group.IncludeNames = value; }
    }
    #endregion

    #region surfaces
    public class AeccSurfaces : ComList
    {
        private readonly CivilDocument civ;
        public AeccSurfaces(CivilDocument civ) : base("AeccSurfaces IAeccSurfaces") { this.civ = civ; }
        protected override IEnumerable<ComObject> Items => civ.GetSurfaceIds().Select(i => AeccSurface.Of((Surface)i.GetObject(OpenMode.ForRead)));
        public void Remove(object index) => ((AeccSurface)Item(index)).Model.Erase();

        /// <summary>Makes a TIN surface of the file's first LandXML surface: its points (P: northing easting elevation) and boundaries.</summary>
        public AeccSurface ImportXML(string fileName)
        {
            XElement s = XDocument.Load(fileName).Descendants().First(e => e.Name.LocalName == "Surface");
            IEnumerable<XElement> Kids(XElement e, string name) => e.Descendants().Where(x => x.Name.LocalName == name);
            List<Point3d> Pts(string text)
            {
                double[] v = text.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                return Enumerable.Range(0, v.Length / 3).Select(i => new Point3d(v[3 * i + 1], v[3 * i], v[3 * i + 2])).ToList();
            }
            TinSurface tin = (TinSurface)TinSurface.Create(civ.Database, (string)s.Attribute("name") ?? "Surface").GetObject(OpenMode.ForWrite);
            Point3dCollection pc = new Point3dCollection();
            foreach (Point3d p in Kids(s, "P").SelectMany(p => Pts(p.Value))) pc.Add(p);
            tin.AddVertices(pc);
            foreach (XElement b in Kids(s, "Boundary"))
            {
                string type = ((string)b.Attribute("bndType") ?? "outer").ToLowerInvariant();
                Polyline3d line = new Polyline3d { Closed = true };
                line.Vertices.AddRange(Kids(b, "PntList3D").SelectMany(p => Pts(p.Value)));
                tin.Boundaries.Add(new SurfaceBoundary { Name = (string)b.Attribute("name") ?? "", Entity = line,
                    BoundaryType = type == "hide" || type == "void" ? SurfaceBoundaryType.Hide : type == "show" ? SurfaceBoundaryType.Show : type == "dataclip" ? SurfaceBoundaryType.DataClip : SurfaceBoundaryType.Outer });
            }
            return AeccSurface.Of(tin);
        }
    }

    public class AeccSurface : ComObject
    {
        public static AeccSurface Of(Surface s) => Of(s, () => new AeccSurface { Model = s });
        public Surface Model { get; private set; }
        public override string Kinds => (Model is TinVolumeSurface ? "AeccTinVolumeSurface IAeccTinVolumeSurface" : "AeccTinSurface IAeccTinSurface") + " AeccSurface IAeccSurface";
        public string Name => Model.Name;
        public string Type => Model is TinVolumeSurface ? "aecckTinVolumeSurface" : "aecckTinSurface";
        /// <summary>
        /// Style can only be set in this stub, unlike Civil 3D, where a surface's Style can also be
        /// read.
        /// </summary>
        public object Style { set => Model.StyleId = ((AeccStyle)value).Model.ObjectId; }
        public object Points => Model.GetPoints().SelectMany(p => new[] { p.X, p.Y, p.Z }).ToArray();
        public object OutputTriangles => Model.GetTriangles().SelectMany(t => t).SelectMany(p => new[] { p.X, p.Y, p.Z }).ToArray();
        public ComList Breaklines => Of(((TinSurface)Model).Breaklines, () => new AeccBreaklines((TinSurface)Model));
        public ComList Boundaries => Of(Model.Boundaries, () => new AeccBoundaries(Model.Boundaries));
    }

    public class AeccBreaklines : ComList
    {
        private readonly TinSurface tin;
        public AeccBreaklines(TinSurface tin) : base("AeccSurfaceBreaklines IAeccSurfaceBreaklines") { this.tin = tin; }
        protected override IEnumerable<ComObject> Items => tin.Breaklines.Select(AeccBreakline.Of);
        public AeccBreakline AddStandardBreakline(object entities, string description, double midOrdinateDistance)
        {
            SurfaceBreakline b = new SurfaceBreakline { Name = description, MidOrdinateDistance = midOrdinateDistance };
            b.Entities.AddRange(((object[])entities).Cast<AcadEntity>().Select(e => e.Model));
            tin.AddBreakline(b);
            return AeccBreakline.Of(b);
        }
    }

    public class AeccBreakline : ComObject
    {
        public static AeccBreakline Of(SurfaceBreakline b) => Of(b, () => new AeccBreakline { Model = b });
        public SurfaceBreakline Model { get; private set; }
        public override string Kinds => "AeccSurfaceBreakline IAeccSurfaceBreakline";
        public object BreaklineEntities => Model.Entities.Select(AcadEntity.Of).ToArray<object>();
    }

    public class AeccBoundaries : ComList
    {
        private readonly List<SurfaceBoundary> list;
        public AeccBoundaries(List<SurfaceBoundary> list) : base("AeccSurfaceBoundaries IAeccSurfaceBoundaries") { this.list = list; }
        protected override IEnumerable<ComObject> Items => list.Select(AeccBoundary.Of);
        public AeccBoundary Add(object entity, string name, object type, bool useNonDestructiveBreakline)
        {
            SurfaceBoundary b = new SurfaceBoundary { Entity = ((AcadEntity)entity).Model, Name = name, NonDestructive = useNonDestructiveBreakline,
                BoundaryType = (SurfaceBoundaryType)Enum.Parse(typeof(SurfaceBoundaryType), type.ToString().Replace("aeccBoundary", "")) };
            list.Add(b);
            return AeccBoundary.Of(b);
        }
    }

    public class AeccBoundary : ComObject
    {
        public static AeccBoundary Of(SurfaceBoundary b) => Of(b, () => new AeccBoundary { Model = b });
        public SurfaceBoundary Model { get; private set; }
        public override string Kinds => "AeccSurfaceBoundary IAeccSurfaceBoundary";
        public string Type => "aeccBoundary" + Model.BoundaryType;
        public AcadEntity BoundaryEntity => AcadEntity.Of(Model.Entity);
    }
    #endregion

    #region sites and parcels
    public class AeccSites : ComList
    {
        private readonly CivilDocument civ;
        public AeccSites(CivilDocument civ) : base("AeccSites IAeccSites") { this.civ = civ; }
        protected override IEnumerable<ComObject> Items => civ.GetSiteIds().Select(i => AeccSite.Of((Site)i.GetObject(OpenMode.ForRead)));
        public AeccSite Add(string name) => AeccSite.Of((Site)Site.Create(civ, name).GetObject(OpenMode.ForRead));
    }

    public class AeccSite : ComObject
    {
        public static AeccSite Of(Site s) => Of(s, () => new AeccSite { Model = s });
        public Site Model { get; private set; }
        public override string Kinds => "AeccSite IAeccSite";
        public string Name => Model.Name;
        public ComList Alignments => Of(Model.Alignments, () => new ComList("AeccAlignments IAeccAlignments",
            () => Model.GetAlignmentIds().Select(i => AeccAlignment.Of((Alignment)i.GetObject(OpenMode.ForRead)))));
        public ComList Parcels => Of(Model.Parcels, () => new ComList("AeccParcels IAeccParcels",
            () => Model.GetParcelIds().Select(i => AeccParcel.Of((Parcel)i.GetObject(OpenMode.ForRead)))));
        public AeccParcelSegments ParcelSegments => Of(Model.ParcelSegments, () => new AeccParcelSegments(Model));
    }

    public class AeccParcelSegments : ComList
    {
        private readonly Site site;
        public AeccParcelSegments(Site site) : base("AeccParcelSegments IAeccParcelSegments") { this.site = site; }
        protected override IEnumerable<ComObject> Items => site.GetParcelSegmentIds().Select(i => AeccParcelSegment.Of((ParcelSegment)i.GetObject(OpenMode.ForRead)));
        private AeccParcelSegment Add(ParcelSegment s) { site.AddSegment(s); return AeccParcelSegment.Of(s); }
        private static ParcelSegment Segment(double x1, double y1, double bulge, double x2, double y2)
        {
            ParcelSegment s = new ParcelSegment();
            s.Vertices.AddRange(new[] { new Point3d(x1, y1, 0), new Point3d(x2, y2, 0) });
            s.Bulges.AddRange(new[] { bulge, 0 });
            return s;
        }
        public AeccParcelSegment AddLine(double startX, double startY, double endX, double endY) => Add(Segment(startX, startY, 0, endX, endY));
        public AeccParcelSegment AddCurve(double startX, double startY, double bulge, double endX, double endY) => Add(Segment(startX, startY, bulge, endX, endY));
        public AeccParcelSegment AddFromEntity(object entity, bool eraseExisting)
        {
            Entity e = ((AcadEntity)entity).Model;
            ParcelSegment s = new ParcelSegment();
            if (e is Polyline p) { s.Vertices.AddRange(p.Vertices); s.Bulges.AddRange(p.Bulges); s.Closed = p.Closed; }
            else { Polyline3d q = (Polyline3d)e; s.Vertices.AddRange(q.Vertices); s.Closed = q.Closed; }
            if (eraseExisting) e.Erase();
            return Add(s);
        }
    }

    public class AeccParcelSegment : ComObject
    {
        public static AeccParcelSegment Of(ParcelSegment s) => Of(s, () => new AeccParcelSegment { Model = s });
        public ParcelSegment Model { get; private set; }
        public override string Kinds => "AeccParcelSegment IAeccParcelSegment";
        public string Name { set => Model.Name = value; }
        public string Description { set => Model.Description = value; }
    }

    public class AeccParcel : ComObject
    {
        public static AeccParcel Of(Parcel p) => Of(p, () => new AeccParcel { Model = p });
        public Parcel Model { get; private set; }
        public override string Kinds => "AeccParcel IAeccParcel";
        public string Name => Model.Name;
        public double Area => Model.Area;
        /// <summary>One loop: the outline, a segment element from each vertex to the next.</summary>
        public ComList ParcelLoops => Of(Model.Vertices, () => new ComList("AeccParcelLoops IAeccParcelLoops", () => new[] { Of(Model.Bulges, () =>
            new ComList("AeccParcelLoop IAeccParcelLoop", () => Model.Vertices.Select((v, i) => new AeccParcelElement(v, Model.Vertices[(i + 1) % Model.Vertices.Count], i < Model.Bulges.Count ? Model.Bulges[i] : 0)))) }));
    }

    /// <summary>A parcel outline's segment from one vertex to the next: a line, or an arc (bulge = tan of a quarter of its angle, negative clockwise).</summary>
    public class AeccParcelElement : ComObject
    {
        private readonly double bulge, s, off;
        public AeccParcelElement(Point3d start, Point3d end, double bulge)
        {
            StartX = start.X; StartY = start.Y; EndX = end.X; EndY = end.Y; this.bulge = bulge;
            s = Math.Sqrt((EndX - StartX) * (EndX - StartX) + (EndY - StartY) * (EndY - StartY)) / 2;
            off = bulge == 0 ? 0 : s * (1 - bulge * bulge) / (2 * bulge);
        }
        public override string Kinds => "AeccParcelSegmentElement IAeccParcelSegmentElement " + (bulge == 0 ? "AeccParcelSegmentLine IAeccParcelSegmentLine" : "AeccParcelSegmentCurve IAeccParcelSegmentCurve");
        public double StartX { get; }
        public double StartY { get; }
        public double EndX { get; }
        public double EndY { get; }
        public double Radius => bulge == 0 ? 0 : Math.Abs(s * (1 + bulge * bulge) / (2 * bulge));
        public double Length => bulge == 0 ? 2 * s : Radius * 4 * Math.Abs(Math.Atan(bulge));
        public double CenterX => (StartX + EndX) / 2 - (EndY - StartY) / (2 * s) * off;
        public double CenterY => (StartY + EndY) / 2 + (EndX - StartX) / (2 * s) * off;
        public bool Clockwise => bulge < 0;
    }
    #endregion

    #region alignments and profiles
    public class AeccAlignment : ComObject
    {
        public static AeccAlignment Of(Alignment a) => Of(a, () => new AeccAlignment { Model = a });
        public Alignment Model { get; private set; }
        public override string Kinds => "AeccAlignment IAeccAlignment";
        public string Name => Model.Name;
        public ComList Profiles => Of(Model.Profiles, () => new ComList("AeccProfiles IAeccProfiles",
            () => Model.GetProfileIds().Select(i => AeccProfile.Of((Profile)i.GetObject(OpenMode.ForRead)))));
    }

    public class AeccProfile : ComObject
    {
        public static AeccProfile Of(Profile p) => Of(p, () => new AeccProfile { Model = p });
        public Profile Model { get; private set; }
        public override string Kinds => "AeccProfile IAeccProfile";
        public string Name => Model.Name;
        public string Type => Model.ProfileType == ProfileType.EG ? "aeccExistingGround" : Model.ProfileType == ProfileType.FG ? "aeccFinishedGround" : "aeccSuperimposed";
        public ComList PVIs => Of(Model.PVIs, () => new ComList("AeccProfilePVIs IAeccProfilePVIs", () => Model.PVIs.Select(AeccPVI.Of)));
    }

    /// <summary>A PVI; one with a vertical curve is also the curve of its kind.</summary>
    public class AeccPVI : ComObject
    {
        public static AeccPVI Of(ProfilePVI p) => Of(p, () => new AeccPVI { Model = p });
        public ProfilePVI Model { get; private set; }
        public override string Kinds => "AeccProfilePVI IAeccProfilePVI" + (Model.CurveType == VCT.Circular ? " AeccProfilePVICurveCircular"
            : Model.CurveType == VCT.Parabola ? " AeccProfilePVICurveParabolic"
            : Model.CurveType == VCT.AsymmetricParabola ? " AeccProfilePVICurveAsymmetric" : "");
        public double Station => Model.Station;
        public double Elevation => Model.Elevation;
        public string EntityType => Model.CurveType == VCT.Circular ? "aeccProfileArc" : Model.CurveType == VCT.Parabola ? "aeccParabola"
            : Model.CurveType == VCT.AsymmetricParabola ? "aeccAsymmetric" : "aeccProfileTangent";
        public string VerticalCurveType => Model.IsCrest ? "aeccCrest" : "aeccSag";
        public double CurveLength => Model.CurveLength + (Model.CurveType == VCT.AsymmetricParabola ? Model.CurveLength2 : 0);
        public double Radius => Model.Radius;
    }
    #endregion
}
