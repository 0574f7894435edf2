// Stand-in for Civil 3D's Survey COM objects (AeccXUiSurvey / AeccXSurvey): the survey application, its document,
// survey projects, figures and figure nodes, wrapping the survey data that the .NET API stand-in holds.
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Civil.ApplicationServices;
using Civil3DStandIn;
using App = Autodesk.AutoCAD.ApplicationServices.Application;

namespace Civil3DHost
{
    public class SurveyApp : ComObject
    {
        public override string Kinds => "AeccSurveyApplication IAeccSurveyApplication";
        public SurveyDoc ActiveDocument => App.DocumentManager.MdiActiveDocument?.Database is Database db ? Of(System.Tuple.Create("survey", db), () => new SurveyDoc(db)) : null;
    }

    public class SurveyDoc : ComObject
    {
        private readonly Database db;
        public SurveyDoc(Database db) { this.db = db; }
        public override string Kinds => "AeccSurveyDocument IAeccSurveyDocument";
        public SurveyProjects Projects => Of(CivilDocument.GetCivilDocument(db).SurveyProjects, () => new SurveyProjects(db));
    }

    public class SurveyProjects : ComList
    {
        private readonly Database db;
        private List<SurveyProject> List => CivilDocument.GetCivilDocument(db).SurveyProjects;
        public SurveyProjects(Database db) : base("AeccSurveyProjects IAeccSurveyProjects") { this.db = db; }
        protected override IEnumerable<ComObject> Items => List.Select(p => Of(p, () => new SurveyProjectCom(p, db)));
        public ComObject Create(string name)
        {
            SurveyProject p = new SurveyProject { Name = name };
            List.Add(p);
            return Item(List.Count - 1);
        }
    }

    public class SurveyProjectCom : ComObject
    {
        public readonly SurveyProject Model;
        private readonly Database db;
        public SurveyProjectCom(SurveyProject p, Database db) { Model = p; this.db = db; }
        public override string Kinds => "AeccSurveyProject IAeccSurveyProject";
        public string Name => Model.Name;
        public SurveyFigures Figures => Of(Model.Figures, () => new SurveyFigures(Model, db));
        public void Open() => Model.IsOpen = true;
        public void Close() => Model.IsOpen = false;
    }

    public class SurveyFigures : ComList
    {
        private readonly SurveyProject project;
        private readonly Database db;
        public SurveyFigures(SurveyProject project, Database db) : base("AeccSurveyFigures IAeccSurveyFigures") { this.project = project; this.db = db; }
        protected override IEnumerable<ComObject> Items => project.Figures.Select(f => Of(f, () => new SurveyFigureCom(f, db)));
        /// <summary>Figure names are kept in capitals.</summary>
        public ComObject Create(string name)
        {
            project.Figures.Add(new SurveyFigure { Name = name.ToUpperInvariant() });
            return Item(project.Figures.Count - 1);
        }
        /// <summary>Removes the figure (given or by index) and its drawn line.</summary>
        public void Remove(object index)
        {
            SurveyFigure f = (index as SurveyFigureCom ?? (SurveyFigureCom)Item(index)).Model;
            if (f.IsInDrawing) f.EntityId.GetObject(OpenMode.ForWrite).Erase();
            project.Figures.Remove(f);
        }
    }

    public class SurveyFigureCom : ComObject
    {
        public readonly SurveyFigure Model;
        private readonly Database db;
        public SurveyFigureCom(SurveyFigure f, Database db) { Model = f; this.db = db; }
        public override string Kinds => "AeccSurveyFigure IAeccSurveyFigure";
        public string Name => Model.Name;
        public int PointCount => Model.Nodes.Count;
        public ComList FigureNodes => Of(Model.Nodes, () => new ComList("AeccSurveyFigureNodes IAeccSurveyFigureNodes",
            () => Model.Nodes.Select(n => Of(n, () => new SurveyFigureNodeCom { Model = n }))));
        /// <summary>
        /// pointNumber is ignored, so the node holds only the easting and northing and is not tied
        /// to a survey point as in Civil 3D.
        /// </summary>
        public void AddLineByPoint(double easting, double northing, int pointNumber) => Model.Nodes.Add(new SurveyFigureNode { X = easting, Y = northing });
        /// <summary>
        /// pointOnCurve and point are ignored; only the end point and the arc values given are
        /// stored on the node.
        /// </summary>
        public void AddArc(double radius, double bulge, double centerX, double centerY, double endX, double endY, int pointOnCurve, int point) =>
            Model.Nodes.Add(new SurveyFigureNode { X = endX, Y = endY, Bulge = bulge, Radius = radius, CenterX = centerX, CenterY = centerY });
        /// <summary>
        /// Save has an empty body in this stub, while Civil 3D's Save writes the figure to the
        /// survey database; here edits already sit on the model.
        /// </summary>
        public void Save() { }
        /// <summary>
        /// The database argument is ignored; the figure is drawn into the database this wrapper was
        /// built with.
        /// </summary>
        public long AddToDrawing(object database) => Model.AddToDrawing(db).Handle;
        public bool IsInDrawing(object database) => Model.IsInDrawing;
    }

    public class SurveyFigureNodeCom : ComObject
    {
        public SurveyFigureNode Model;
        public override string Kinds => "AeccSurveyFigureNode IAeccSurveyFigureNode";
        public double X => Model.X;
        public double Y => Model.Y;
        public double Z { get => Model.Z; set => Model.Z = value; }
        public double Radius => Model.Radius;
        public double CenterX => Model.CenterX;
        public double CenterY => Model.CenterY;
    }
}
