// Stand-in for the AutoCAD .NET API (acdbmgd / acmgd / accoremgd): Runtime, Geometry, DatabaseServices, ApplicationServices, Windows.
// Only what the plug-in calls, plus what the stand-in needs to hold a drawing in memory.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Runtime
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName) { GlobalName = globalName; }
        public string GlobalName { get; }
    }

    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }
}

namespace Autodesk.AutoCAD.Geometry
{
    public struct Point2d
    {
        public Point2d(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
        public double GetDistanceTo(Point2d p) => Math.Sqrt((p.X - X) * (p.X - X) + (p.Y - Y) * (p.Y - Y));
    }

    public struct Point3d
    {
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }

    public class Point3dCollection : IEnumerable<Point3d>
    {
        private readonly List<Point3d> items = new List<Point3d>();
        public int Count => items.Count;
        public Point3d this[int index] => items[index];
        public int Add(Point3d value) { items.Add(value); return items.Count - 1; }
        public IEnumerator<Point3d> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
}

namespace Autodesk.AutoCAD.DatabaseServices
{
    using Autodesk.AutoCAD.Geometry;

    public enum OpenMode { ForRead = 0, ForWrite = 1, ForNotify = 2 }

    /// <summary>Reference to an object of a Database: the database and the object's handle.</summary>
    public struct ObjectId : IEquatable<ObjectId>
    {
        public ObjectId(Database database, long handle) { Database = database; Handle = handle; }
        public static readonly ObjectId Null = new ObjectId();
        public Database Database { get; }
        public long Handle { get; }
        public bool IsNull => Database == null || Handle == 0;
        public bool IsValid => !IsNull && Database.Objects.TryGetValue(Handle, out DBObject o) && !o.IsErased;
        /// <summary>
        /// The open mode is ignored and no transaction is needed here, so every caller gets the
        /// same object and may change it; AutoCAD instead requires an object to be opened for write
        /// before it is changed and throws when one opened for read is modified.
        /// </summary>
        public DBObject GetObject(OpenMode mode)
        {
            if (IsNull || !Database.Objects.TryGetValue(Handle, out DBObject o))
                throw new InvalidOperationException("eNullObjectId");
            if (o.IsErased) throw new InvalidOperationException("eWasErased");
            return o;
        }
        public bool Equals(ObjectId other) => Database == other.Database && Handle == other.Handle;
        public override bool Equals(object obj) => obj is ObjectId id && Equals(id);
        public override int GetHashCode() => Handle.GetHashCode();
        public static bool operator ==(ObjectId a, ObjectId b) => a.Equals(b);
        public static bool operator !=(ObjectId a, ObjectId b) => !a.Equals(b);
    }

    public class ObjectIdCollection : IEnumerable<ObjectId>
    {
        private readonly List<ObjectId> items = new List<ObjectId>();
        public ObjectIdCollection() { }
        public ObjectIdCollection(IEnumerable<ObjectId> ids) { items.AddRange(ids); }
        public int Count => items.Count;
        public ObjectId this[int index] => items[index];
        public int Add(ObjectId value) { items.Add(value); return items.Count - 1; }
        public void Remove(ObjectId value) => items.Remove(value);
        public IEnumerator<ObjectId> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>An object of the drawing. It gets its ObjectId when added to a Database.</summary>
    public class DBObject
    {
        public ObjectId ObjectId { get; internal set; }
        public Database Database => ObjectId.Database;
        public bool IsErased { get; private set; }
        /// <summary>
        /// Erasing needs no open for write in this stub, unlike AutoCAD; the object also stays in
        /// Database.Objects, and only IsValid and GetObject look at the flag.
        /// </summary>
        public void Erase() { IsErased = true; }
    }

    public class LayerTableRecord : DBObject
    {
        public string Name { get; set; }
    }

    public class HyperLink
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string SubLocation { get; set; }
    }

    public class Entity : DBObject
    {
        public List<HyperLink> Hyperlinks { get; } = new List<HyperLink>();
    }

    /// <summary>
    /// Line and Arc carry no geometry in this stub, unlike AutoCAD's, which have start and end
    /// points and, for an arc, a center and a radius.
    /// </summary>
    public class Line : Entity { }
    public class Arc : Entity { }

    /// <summary>A 2D polyline: vertices at the polyline's elevation (Z), with a bulge per vertex.</summary>
    public class Polyline : Entity
    {
        public List<Point3d> Vertices { get; } = new List<Point3d>();
        public List<double> Bulges { get; } = new List<double>();
        public bool Closed { get; set; }
    }

    public class Polyline3d : Entity
    {
        public List<Point3d> Vertices { get; } = new List<Point3d>();
        public bool Closed { get; set; }
    }

    /// <summary>The drawing's object store: objects by handle; the model space holds the drawn entities.</summary>
    public class Database
    {
        private long nextHandle = 1;
        internal Autodesk.Civil.ApplicationServices.CivilDocument civil;
        public Database()
        {
            TransactionManager = new TransactionManager(this);
            LayerZero = Add(new LayerTableRecord { Name = "0" });
        }
        public Dictionary<long, DBObject> Objects { get; } = new Dictionary<long, DBObject>();
        public ObjectIdCollection ModelSpace { get; } = new ObjectIdCollection();
        public TransactionManager TransactionManager { get; }
        public ObjectId LayerZero { get; }
        public ObjectId Add(DBObject obj)
        {
            ObjectId id = new ObjectId(this, nextHandle++);
            obj.ObjectId = id;
            Objects[id.Handle] = obj;
            return id;
        }
        public ObjectId AddToModelSpace(Entity entity)
        {
            ObjectId id = Add(entity);
            ModelSpace.Add(id);
            return id;
        }
    }

    public static class HostApplicationServices
    {
        public static Database WorkingDatabase { get; set; }
    }

    public class TransactionManager
    {
        private readonly Database db;
        public TransactionManager(Database db) { this.db = db; }
        public Transaction StartTransaction() => new Transaction();
    }

    /// <summary>Objects are edited in place; a transaction only hands them out.</summary>
    public class Transaction : IDisposable
    {
        public DBObject GetObject(ObjectId id, OpenMode mode) => id.GetObject(mode);
        public void Commit() { }
        /// <summary>
        /// Disposing without Commit keeps every change in this stub, unlike AutoCAD, where
        /// disposing a transaction that was not committed aborts it and undoes its changes.
        /// </summary>
        public void Dispose() { }
    }
}

namespace Autodesk.AutoCAD.Windows
{
    public class Window
    {
        public IntPtr Handle { get; set; }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    using Autodesk.AutoCAD.DatabaseServices;

    public class Document
    {
        public Document(Database database, string name) { Database = database; Name = name; }
        public Database Database { get; }
        public string Name { get; set; }
    }

    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; set; }
    }

    public static class Application
    {
        public static DocumentCollection DocumentManager => Core.Application.DocumentManager;
        public static Autodesk.AutoCAD.Windows.Window MainWindow => Core.Application.MainWindow;
        /// <summary>The COM application object (AcadApplication); the host sets it.</summary>
        public static object AcadApplication { get; set; }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
        public static Autodesk.AutoCAD.Windows.Window MainWindow { get; } = new Autodesk.AutoCAD.Windows.Window();
    }
}
