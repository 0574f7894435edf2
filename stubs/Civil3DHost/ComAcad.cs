// Stand-in for AutoCAD's COM objects (AcadApplication, AcadDocument, AcadModelSpace, polylines, hyperlinks),
// wrapping the drawing that the .NET API stand-in holds.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using App = Autodesk.AutoCAD.ApplicationServices.Application;
using Document = Autodesk.AutoCAD.ApplicationServices.Document;

namespace Civil3DHost
{
    /// <summary>The object behind Application.AcadApplication.</summary>
    public class AcadApp : ComObject
    {
        public override string Kinds => "AcadApplication IAcadApplication";
        public AcadDoc ActiveDocument => AcadDoc.Of(App.DocumentManager.MdiActiveDocument);
        /// <summary>
        /// Only ProgIDs that start with the Land or Survey application names are served. Any other
        /// ProgID throws ArgumentException, whereas AutoCAD tries to load whatever registered COM
        /// class the ProgID names.
        /// </summary>
        public object GetInterfaceObject(string progId) =>
            progId.StartsWith("AeccXUiLand.AeccApplication") ? (object)Of(typeof(LandApp), () => new LandApp())
            : progId.StartsWith("AeccXUiSurvey.AeccSurveyApplication") ? Of(typeof(SurveyApp), () => new SurveyApp())
            : throw new ArgumentException("Problem in loading application " + progId);
    }

    public class AcadDoc : ComObject
    {
        public static AcadDoc Of(Document doc) => doc == null ? null : Of(doc, () => new AcadDoc { Doc = doc });
        public Document Doc { get; private set; }
        public override string Kinds => "AcadDocument IAcadDocument AcadDatabase IAcadDatabase";
        public AcadModelSpace ModelSpace => Of(Doc.Database.ModelSpace, () => new AcadModelSpace { Db = Doc.Database });
    }

    public class AcadModelSpace : ComObject
    {
        public Database Db;
        public override string Kinds => "AcadModelSpace IAcadModelSpace";
        public static List<Point3d> Triples(object points)
        {
            double[] v = (double[])points;
            List<Point3d> res = new List<Point3d>();
            for (int i = 0; i + 2 < v.Length; i += 3) res.Add(new Point3d(v[i], v[i + 1], v[i + 2]));
            return res;
        }
        public AcadEntity Add3DPoly(object pointsArray)
        {
            Polyline3d p = new Polyline3d();
            p.Vertices.AddRange(Triples(pointsArray));
            Db.AddToModelSpace(p);
            return AcadEntity.Of(p);
        }
        public AcadEntity AddPolyline(object verticesList)
        {
            Polyline p = new Polyline();
            p.Vertices.AddRange(Triples(verticesList));
            p.Bulges.AddRange(p.Vertices.Select(v => 0.0));
            Db.AddToModelSpace(p);
            return AcadEntity.Of(p);
        }
    }

    /// <summary>A drawn 2D or 3D polyline.</summary>
    public class AcadEntity : ComObject
    {
        public static AcadEntity Of(Entity e) => e == null ? null : Of(e, () => new AcadEntity { Model = e });
        public Entity Model { get; private set; }
        public override string Kinds => (Model is Polyline3d ? "Acad3DPolyline IAcad3DPolyline" : "AcadPolyline IAcadPolyline") + " AcadEntity";
        private List<Point3d> Vertices => Model is Polyline p ? p.Vertices : ((Polyline3d)Model).Vertices;
        public object Coordinates => Vertices.SelectMany(v => new[] { v.X, v.Y, v.Z }).ToArray();
        /// <summary>
        /// Closed can only be set in this stub, while AutoCAD's polyline objects also let Closed be
        /// read.
        /// </summary>
        public bool Closed { set { if (Model is Polyline p) p.Closed = value; else ((Polyline3d)Model).Closed = value; } }
    }

    public class AcadHyperlinks : ComList
    {
        private readonly List<HyperLink> links;
        public AcadHyperlinks(List<HyperLink> links) : base("AcadHyperlinks IAcadHyperlinks") { this.links = links; }
        protected override IEnumerable<ComObject> Items => links.Select(l => Of(l, () => new AcadHyperlink { Link = l }));
        public AcadHyperlink Add(string name, object description, object namedLocation)
        {
            HyperLink l = new HyperLink { Name = name, Description = description as string ?? "", SubLocation = namedLocation as string ?? "" };
            links.Add(l);
            return Of(l, () => new AcadHyperlink { Link = l });
        }
    }

    public class AcadHyperlink : ComObject
    {
        public HyperLink Link;
        public override string Kinds => "AcadHyperlink IAcadHyperlink";
        public string URL { get => Link.Name; set => Link.Name = value; }
    }
}
