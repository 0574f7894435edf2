// Stand-in for opening and saving a DWG: the drawing is a small XML file of the stand-in's own (see stubs/sample.dwg.xml).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Civil;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.DatabaseServices.Styles;
using Autodesk.Civil.Settings;

namespace Civil3DStandIn
{
    public static class DrawingFile
    {
        /// <summary>Opens the drawing (an empty one when path is null) and makes it the active document.</summary>
        public static Document Open(string pathOrNull)
        {
            Database db = new Database();
            CivilDocument civ = new CivilDocument(db);
            // A null path gives a drawing built in code, with one Standard point, surface,
            // alignment and alignment label set style and an _All Points group. In AutoCAD, a new
            // drawing takes its contents from a template file instead.
            XElement root = pathOrNull == null ? new XElement("drawing",
                new XElement("pointStyle", new XAttribute("name", "Standard")), new XElement("surfaceStyle", new XAttribute("name", "Standard")),
                new XElement("alignmentStyle", new XAttribute("name", "Standard")), new XElement("alignmentLabelSetStyle", new XAttribute("name", "Standard")),
                new XElement("pointGroup", new XAttribute("name", "_All Points"), new XAttribute("includeNames", "*")))
                : XDocument.Load(pathOrNull).Root;
            Load(root, db, civ);
            Document doc = new Document(db, pathOrNull ?? "Drawing1.dwg");
            Application.DocumentManager.MdiActiveDocument = doc;
            HostApplicationServices.WorkingDatabase = db;
            CivilApplication.ActiveDocument = civ;
            return doc;
        }

        #region reading
        private static double D(XElement e, string name, double def = 0)
        {
            string s = (string)e.Attribute(name);
            return s == null ? def : s == "INF" ? double.PositiveInfinity : double.Parse(s, CultureInfo.InvariantCulture);
        }
        private static string A(XElement e, string name) => (string)e.Attribute(name) ?? "";
        private static bool B(XElement e, string name) => (string)e.Attribute(name) == "true";
        private static double[] Nums(string s) =>
            s.Split(new[] { ' ', '\t', '\r', '\n', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();
        private static Point2d P2(XElement e, string name) { double[] v = Nums(A(e, name)); return new Point2d(v[0], v[1]); }
        private static List<Point3d> Pts(string s, int step = 3)
        {
            double[] v = Nums(s);
            List<Point3d> res = new List<Point3d>();
            for (int i = 0; i + 2 < v.Length; i += step) res.Add(new Point3d(v[i], v[i + 1], v[i + 2]));
            return res;
        }
        private static Entity Poly(XElement e)
        {
            if (e.Name == "polyline")
            {
                Polyline p = new Polyline { Closed = B(e, "closed") };
                double[] v = Nums(e.Value);
                for (int i = 0; i + 3 < v.Length; i += 4) { p.Vertices.Add(new Point3d(v[i], v[i + 1], v[i + 2])); p.Bulges.Add(v[i + 3]); }
                return p;
            }
            Polyline3d q = new Polyline3d { Closed = B(e, "closed") };
            q.Vertices.AddRange(Pts(e.Value));
            return q;
        }
        private static Entity FirstPoly(XElement e) => Poly(e.Elements().First(x => x.Name == "polyline" || x.Name == "polyline3d"));
        private static ObjectId Style(StyleCollectionBase styles, XElement e) => styles.Contains(A(e, "style")) ? styles[A(e, "style")] : ObjectId.Null;

        private static void Load(XElement root, Database db, CivilDocument civ)
        {
            SettingsUnitZone u = civ.Settings.DrawingSettings.UnitZoneSettings;
            if (root.Attribute("units") != null) u.DrawingUnits = (DrawingUnitType)Enum.Parse(typeof(DrawingUnitType), A(root, "units"));
            if (root.Attribute("foot") != null) u.ImperialToMetricConversion = (ImperialToMetricConversionType)Enum.Parse(typeof(ImperialToMetricConversionType), A(root, "foot"));
            if (root.Attribute("angles") != null) u.AngularUnits = (AngleUnitType)Enum.Parse(typeof(AngleUnitType), A(root, "angles"));
            StylesRoot st = civ.Styles;
            foreach (XElement e in root.Elements("pointStyle")) st.PointStyles.Add(A(e, "name"));
            foreach (XElement e in root.Elements("surfaceStyle")) st.SurfaceStyles.Add(A(e, "name"));
            foreach (XElement e in root.Elements("alignmentStyle")) st.AlignmentStyles.Add(A(e, "name"));
            foreach (XElement e in root.Elements("alignmentLabelSetStyle")) st.LabelSetStyles.AlignmentLabelSetStyles.Add(A(e, "name"));
            foreach (XElement e in root.Elements("point"))
            {
                CogoPoint p = (CogoPoint)civ.CogoPoints.Add(new Point3d(D(e, "x"), D(e, "y"), D(e, "z")), A(e, "description"), true).GetObject(OpenMode.ForWrite);
                p.PointNumber = (uint)D(e, "number", p.PointNumber);
                p.PointName = A(e, "name");
                p.StyleId = Style(st.PointStyles, e);
                foreach (XElement h in e.Elements("hyperlink")) p.Hyperlinks.Add(new HyperLink { Name = A(h, "url"), Description = A(h, "description") });
            }
            foreach (XElement e in root.Elements("pointGroup"))
            {
                PointGroup g = (PointGroup)civ.PointGroups.Add(A(e, "name")).GetObject(OpenMode.ForWrite);
                g.IncludeNames = A(e, "includeNames");
            }
            Dictionary<string, ObjectId> surfaces = new Dictionary<string, ObjectId>();
            foreach (XElement e in root.Elements().Where(x => x.Name == "tinSurface" || x.Name == "tinVolumeSurface"))
            {
                ObjectId id = e.Name == "tinSurface" ? TinSurface.Create(db, A(e, "name")) : TinVolumeSurface.Create(A(e, "name"), surfaces[A(e, "base")], surfaces[A(e, "comparison")]);
                surfaces[A(e, "name")] = id;
                Surface s = (Surface)id.GetObject(OpenMode.ForWrite);
                s.StyleId = Style(st.SurfaceStyles, e);
                if (s is TinSurface tin)
                {
                    tin.Vertices.AddRange(Pts((string)e.Element("points") ?? ""));
                    foreach (XElement b in e.Elements("breakline"))
                    {
                        SurfaceBreakline bl = new SurfaceBreakline { Name = A(b, "name"), MidOrdinateDistance = D(b, "midOrdinate", 1) };
                        bl.Entities.AddRange(b.Elements().Select(Poly));
                        tin.AddBreakline(bl);
                    }
                }
                foreach (XElement b in e.Elements("boundary"))
                    s.Boundaries.Add(new SurfaceBoundary { Name = A(b, "name"), BoundaryType = (SurfaceBoundaryType)Enum.Parse(typeof(SurfaceBoundaryType), A(b, "type")), NonDestructive = !B(b, "destructive"), Entity = FirstPoly(b) });
            }
            Dictionary<string, Alignment> aligns = new Dictionary<string, Alignment>();
            foreach (XElement e in root.Elements("site"))
            {
                ObjectId siteId = Site.Create(civ, A(e, "name"));
                Site site = (Site)siteId.GetObject(OpenMode.ForWrite);
                foreach (XElement a in e.Elements("alignment")) LoadAlignment(a, siteId, civ, aligns);
                foreach (XElement p in e.Elements("parcel"))
                {
                    Parcel parcel = null;
                    foreach (XElement s in p.Elements("segment")) parcel = site.AddSegment(Segment(s)) ?? parcel;
                    if (parcel != null && p.Attribute("name") != null) parcel.Name = A(p, "name");
                    if (parcel != null) parcel.Description = A(p, "description");
                }
                foreach (XElement s in e.Elements("segment")) site.AddSegment(Segment(s));
            }
            foreach (XElement a in root.Elements("alignment")) LoadAlignment(a, ObjectId.Null, civ, aligns);
            foreach (XElement e in root.Elements("corridor"))
            {
                Corridor c = (Corridor)civ.CorridorCollection.Add(A(e, "name")).GetObject(OpenMode.ForWrite);
                foreach (XElement b in e.Elements("baseline"))
                {
                    Alignment al = aligns[A(b, "alignment")];
                    Baseline bl = new Baseline { AlignmentId = al.ObjectId, StartStation = D(b, "start"), EndStation = D(b, "end"),
                        ProfileId = al.GetProfileIds().FirstOrDefault(i => ((Profile)i.GetObject(OpenMode.ForRead)).Name == A(b, "profile")) };
                    foreach (XElement fls in b.Elements("featureLines"))
                    {
                        FeatureLineCollection coll = new FeatureLineCollection();
                        foreach (XElement fl in fls.Elements("featureLine"))
                        {
                            CorridorFeatureLine f = new CorridorFeatureLine { CodeName = A(fl, "code") };
                            double[] v = Nums(fl.Value);
                            for (int i = 0; i + 3 < v.Length; i += 4) f.FeatureLinePoints.Add(new FeatureLinePoint(new Point3d(v[i], v[i + 1], v[i + 2]), v[i + 3] != 0));
                            coll.Add(f);
                        }
                        bl.MainBaselineFeatureLines.FeatureLineCollectionMap.Add(coll);
                    }
                    c.Baselines.Add(bl);
                }
                foreach (XElement s in e.Elements("surface")) c.CorridorSurfaces.Add(new CorridorSurface { Name = A(s, "name") });
            }
            // Survey projects and their figures are read from the drawing file itself here,
            // whereas Civil 3D keeps survey projects in a survey database outside the DWG.
            foreach (XElement e in root.Elements("surveyProject"))
            {
                SurveyProject sp = new SurveyProject { Name = A(e, "name") };
                foreach (XElement f in e.Elements("figure"))
                {
                    SurveyFigure fig = new SurveyFigure { Name = A(f, "name") };
                    fig.Nodes.AddRange(f.Elements("node").Select(n => new SurveyFigureNode { X = D(n, "x"), Y = D(n, "y"), Z = D(n, "z"),
                        Bulge = D(n, "bulge"), Radius = D(n, "radius"), CenterX = D(n, "cx"), CenterY = D(n, "cy") }));
                    if (B(f, "inDrawing")) fig.AddToDrawing(db);
                    sp.Figures.Add(fig);
                }
                civ.SurveyProjects.Add(sp);
            }
            foreach (XElement e in root.Elements().Where(x => x.Name == "polyline" || x.Name == "polyline3d")) db.AddToModelSpace(Poly(e));
        }

        private static ParcelSegment Segment(XElement e)
        {
            ParcelSegment s = new ParcelSegment { Name = A(e, "name"), Description = A(e, "description"), Closed = B(e, "closed") };
            double[] v = Nums(e.Value);
            for (int i = 0; i + 3 < v.Length; i += 4) { s.Vertices.Add(new Point3d(v[i], v[i + 1], v[i + 2])); s.Bulges.Add(v[i + 3]); }
            return s;
        }

        private static void LoadAlignment(XElement e, ObjectId siteId, CivilDocument civ, Dictionary<string, Alignment> aligns)
        {
            StylesRoot st = civ.Styles;
            ObjectId id = Alignment.Create(civ, A(e, "name"), siteId, civ.Database.LayerZero, Style(st.AlignmentStyles, e), Style(st.LabelSetStyles.AlignmentLabelSetStyles, e));
            Alignment a = (Alignment)id.GetObject(OpenMode.ForWrite);
            a.StartingStation = D(e, "startStation");
            aligns[a.Name] = a;
            foreach (XElement en in e.Elements("entity"))
            {
                List<AlignmentSubEntity> subs = new List<AlignmentSubEntity>();
                foreach (XElement s in en.Elements())
                {
                    if (s.Name == "line") subs.Add(new AlignmentSubEntityLine(P2(s, "start"), P2(s, "end")));
                    else if (s.Name == "arc") subs.Add(new AlignmentSubEntityArc(P2(s, "start"), P2(s, "end"), P2(s, "center"), B(s, "clockwise")));
                    else subs.Add(new AlignmentSubEntitySpiral(P2(s, "start"), D(s, "direction"), D(s, "length"), D(s, "radiusIn"), D(s, "radiusOut"),
                        B(s, "clockwise"), (SpiralType)Enum.Parse(typeof(SpiralType), A(s, "type"))));
                }
                a.Entities.Add(AlignmentEntity.Create((AlignmentEntityType)Enum.Parse(typeof(AlignmentEntityType), A(en, "type")), subs.ToArray()));
            }
            foreach (XElement p in e.Elements("profile"))
            {
                Profile prof = new Profile { Name = A(p, "name"), ProfileType = (ProfileType)Enum.Parse(typeof(ProfileType), A(p, "type")) };
                a.AddProfile(prof);
                foreach (XElement v in p.Elements("pvi"))
                {
                    ProfilePVI pvi = prof.AddPVI(D(v, "station"), D(v, "elevation"));
                    pvi.CurveType = v.Attribute("curve") == null ? VerticalCurveType.None : (VerticalCurveType)Enum.Parse(typeof(VerticalCurveType), A(v, "curve"));
                    pvi.CurveLength = D(v, "length");
                    pvi.CurveLength2 = D(v, "length2");
                    if (v.Attribute("radius") != null) pvi.Radius = D(v, "radius");
                }
            }
        }
        #endregion

        #region writing
        private static string S(double d) => double.IsPositiveInfinity(d) ? "INF" : d.ToString("R", CultureInfo.InvariantCulture);
        private static string S(Point2d p) => S(p.X) + " " + S(p.Y);
        private static string S(IEnumerable<Point3d> pts) => string.Join(" ", pts.Select(p => S(p.X) + " " + S(p.Y) + " " + S(p.Z)));
        private static string S(List<Point3d> pts, List<double> bulges) =>
            string.Join(" ", pts.Select((p, i) => S(p.X) + " " + S(p.Y) + " " + S(p.Z) + " " + S(bulges.Count > i ? bulges[i] : 0)));
        private static T Get<T>(ObjectId id) where T : DBObject => (T)id.GetObject(OpenMode.ForRead);
        private static string StyleName(ObjectId id) => id.IsValid ? Get<StyleBase>(id).Name : null;
        private static XElement Poly(Entity e) => e is Polyline p
            ? new XElement("polyline", new XAttribute("closed", p.Closed ? "true" : "false"), S(p.Vertices, p.Bulges))
            : new XElement("polyline3d", new XAttribute("closed", ((Polyline3d)e).Closed ? "true" : "false"), S(((Polyline3d)e).Vertices));
        private static XElement Named(string tag, string name) => new XElement(tag, new XAttribute("name", name));

        /// <summary>Writes the drawing in the same XML form.</summary>
        public static void Save(Document document, string path)
        {
            Database db = document.Database;
            CivilDocument civ = CivilDocument.GetCivilDocument(db);
            SettingsUnitZone u = civ.Settings.DrawingSettings.UnitZoneSettings;
            XElement root = new XElement("drawing", new XAttribute("units", u.DrawingUnits), new XAttribute("foot", u.ImperialToMetricConversion), new XAttribute("angles", u.AngularUnits));
            StylesRoot st = civ.Styles;
            // Only each style's name is written, so reopening the file gives bare styles of those
            // names, whereas a real DWG keeps each style's full settings.
            root.Add(st.PointStyles.Select(i => Named("pointStyle", StyleName(i))), st.SurfaceStyles.Select(i => Named("surfaceStyle", StyleName(i))),
                st.AlignmentStyles.Select(i => Named("alignmentStyle", StyleName(i))), st.LabelSetStyles.AlignmentLabelSetStyles.Select(i => Named("alignmentLabelSetStyle", StyleName(i))));
            foreach (CogoPoint p in civ.CogoPoints.Select(Get<CogoPoint>))
                root.Add(new XElement("point", new XAttribute("number", p.PointNumber), new XAttribute("name", p.PointName ?? ""), new XAttribute("x", S(p.Easting)),
                    new XAttribute("y", S(p.Northing)), new XAttribute("z", S(p.Elevation)), new XAttribute("description", p.RawDescription ?? ""),
                    StyleName(p.StyleId) is string sn ? new XAttribute("style", sn) : null,
                    p.Hyperlinks.Select(h => new XElement("hyperlink", new XAttribute("url", h.Name ?? ""), new XAttribute("description", h.Description ?? "")))));
            // A point group keeps only its name and its IncludeNames pattern, whereas Civil 3D
            // point groups also filter by other criteria such as point numbers and raw
            // descriptions.
            foreach (PointGroup g in civ.PointGroups.Select(Get<PointGroup>))
                root.Add(new XElement("pointGroup", new XAttribute("name", g.Name), new XAttribute("includeNames", g.IncludeNames ?? "")));
            // A TIN surface is written as its vertex list, breaklines and boundaries alone. A
            // Civil 3D surface can also be defined from other items, such as contours, DEM files
            // and edits, and this stub keeps none of them.
            foreach (Surface s in civ.GetSurfaceIds().Select(Get<Surface>).OrderBy(s => s is TinVolumeSurface ? 1 : 0))
            {
                XElement x = new XElement(s is TinSurface ? "tinSurface" : "tinVolumeSurface", new XAttribute("name", s.Name), StyleName(s.StyleId) is string sn ? new XAttribute("style", sn) : null);
                if (s is TinSurface tin)
                    x.Add(new XElement("points", S(tin.Vertices)), tin.Breaklines.Select(b => new XElement("breakline", new XAttribute("name", b.Name ?? ""),
                        new XAttribute("midOrdinate", S(b.MidOrdinateDistance)), b.Entities.Select(Poly))));
                else
                    x.Add(new XAttribute("base", Get<Surface>(((TinVolumeSurface)s).BaseSurfaceId).Name), new XAttribute("comparison", Get<Surface>(((TinVolumeSurface)s).ComparisonSurfaceId).Name));
                x.Add(s.Boundaries.Select(b => new XElement("boundary", new XAttribute("name", b.Name ?? ""), new XAttribute("type", b.BoundaryType),
                    b.NonDestructive ? null : new XAttribute("destructive", "true"), Poly(b.Entity))));
                root.Add(x);
            }
            foreach (Site site in civ.GetSiteIds().Select(Get<Site>))
            {
                XElement x = Named("site", site.Name);
                x.Add(site.GetAlignmentIds().Select(i => SaveAlignment(Get<Alignment>(i))));
                HashSet<ObjectId> inParcel = new HashSet<ObjectId>();
                foreach (Parcel p in site.GetParcelIds().Select(Get<Parcel>))
                {
                    inParcel.UnionWith(p.SegmentIds);
                    x.Add(new XElement("parcel", p.HasOwnName ? new XAttribute("name", p.Name) : null, new XAttribute("description", p.Description ?? ""),
                        site.GetParcelSegmentIds().Where(p.SegmentIds.Contains).Select(i => SaveSegment(Get<ParcelSegment>(i)))));
                }
                x.Add(site.GetParcelSegmentIds().Where(i => !inParcel.Contains(i)).Select(i => SaveSegment(Get<ParcelSegment>(i))));
                root.Add(x);
            }
            root.Add(civ.GetSitelessAlignmentIds().Select(i => SaveAlignment(Get<Alignment>(i))));
            foreach (Corridor c in civ.CorridorCollection.Select(Get<Corridor>))
                root.Add(new XElement("corridor", new XAttribute("name", c.Name), c.Baselines.Select(SaveBaseline), c.CorridorSurfaces.Select(s => Named("surface", s.Name))));
            HashSet<ObjectId> figureIds = new HashSet<ObjectId>();
            foreach (SurveyProject sp in civ.SurveyProjects)
                root.Add(new XElement("surveyProject", new XAttribute("name", sp.Name), sp.Figures.Select(f =>
                {
                    figureIds.Add(f.EntityId);
                    return new XElement("figure", new XAttribute("name", f.Name), new XAttribute("inDrawing", f.IsInDrawing ? "true" : "false"),
                        f.Nodes.Select(n => new XElement("node", new XAttribute("x", S(n.X)), new XAttribute("y", S(n.Y)), new XAttribute("z", S(n.Z)),
                            n.Bulge != 0 ? new object[] { new XAttribute("bulge", S(n.Bulge)), new XAttribute("radius", S(n.Radius)), new XAttribute("cx", S(n.CenterX)), new XAttribute("cy", S(n.CenterY)) } : null)));
                })));
            // Only polylines and 3D polylines in model space are written, leaving out each survey
            // figure's EntityId. Any other entity is dropped, whereas saving a DWG keeps every
            // entity.
            root.Add(db.ModelSpace.Where(i => i.IsValid && !figureIds.Contains(i)).Select(i => i.GetObject(OpenMode.ForRead)).Where(o => o is Polyline || o is Polyline3d).Select(o => Poly((Entity)o)));
            new XDocument(new XComment(" Stand-in for a Civil 3D drawing (DWG): the drawing of the Civil 3D stand-in, written by Civil3DStandIn.DrawingFile. "), root).Save(path);
        }

        private static XElement SaveBaseline(Baseline b) => new XElement("baseline", new XAttribute("alignment", Get<Alignment>(b.AlignmentId).Name),
            b.ProfileId.IsValid ? new XAttribute("profile", Get<Profile>(b.ProfileId).Name) : null, new XAttribute("start", S(b.StartStation)), new XAttribute("end", S(b.EndStation)),
            b.MainBaselineFeatureLines.FeatureLineCollectionMap.Select(fc => new XElement("featureLines", fc.Select(f => new XElement("featureLine", new XAttribute("code", f.CodeName),
                string.Join(" ", f.FeatureLinePoints.Select(p => S(p.XYZ.X) + " " + S(p.XYZ.Y) + " " + S(p.XYZ.Z) + " " + (p.IsBreak ? "1" : "0"))))))));

        private static XElement SaveSegment(ParcelSegment s) => new XElement("segment", new XAttribute("name", s.Name ?? ""), new XAttribute("description", s.Description ?? ""),
            new XAttribute("closed", s.Closed ? "true" : "false"), S(s.Vertices, s.Bulges));

        private static XElement SaveAlignment(Alignment a) => new XElement("alignment", new XAttribute("name", a.Name),
            new XAttribute("startStation", S(a.StartingStation)), StyleName(a.StyleId) is string sn ? new XAttribute("style", sn) : null,
            a.Entities.Select(e => new XElement("entity", new XAttribute("type", e.EntityType), Enumerable.Range(0, e.SubEntityCount).Select(i => e[i]).Select(s =>
                s is AlignmentSubEntityLine l ? new XElement("line", new XAttribute("start", S(l.StartPoint)), new XAttribute("end", S(l.EndPoint)))
                : s is AlignmentSubEntityArc c ? new XElement("arc", new XAttribute("start", S(c.StartPoint)), new XAttribute("end", S(c.EndPoint)), new XAttribute("center", S(c.CenterPoint)),
                    new XAttribute("clockwise", c.Clockwise ? "true" : "false"))
                : SaveSpiral((AlignmentSubEntitySpiral)s)))),
            a.GetProfileIds().Select(Get<Profile>).Select(p => new XElement("profile", new XAttribute("name", p.Name), new XAttribute("type", p.ProfileType),
                p.PVIs.Select(v => new XElement("pvi", new XAttribute("station", S(v.Station)), new XAttribute("elevation", S(v.Elevation)),
                    v.CurveType == VerticalCurveType.None ? null : new object[] { new XAttribute("curve", v.CurveType), new XAttribute("length", S(v.CurveLength)),
                        v.CurveType == VerticalCurveType.AsymmetricParabola ? new XAttribute("length2", S(v.CurveLength2)) : null, new XAttribute("radius", S(v.Radius)) })))));

        private static XElement SaveSpiral(AlignmentSubEntitySpiral s) => new XElement("spiral", new XAttribute("start", S(s.StartPoint)), new XAttribute("direction", S(s.StartDirection)),
            new XAttribute("length", S(s.Length)), new XAttribute("radiusIn", S(s.RadiusIn)), new XAttribute("radiusOut", S(s.RadiusOut)),
            new XAttribute("clockwise", s.Clockwise ? "true" : "false"), new XAttribute("type", s.SpiralDefinition));
        #endregion
    }
}
