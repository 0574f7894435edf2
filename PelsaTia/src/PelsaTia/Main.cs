/*
 * Registers two AutoCAD commands, LI and LE. Each one builds a new dialog and shows it modally, so
 * the command waits until the user closes it.
 */
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

using CIVIL = Autodesk.Civil;
using AutoCAD = Autodesk.AutoCAD;
using ACADDB = Autodesk.AutoCAD.DatabaseServices;
using ACADGE = Autodesk.AutoCAD.Geometry;
namespace PelsaTia
{
    public static class Alrinor
    {
        /// <summary>
        /// Each run of LE or LI replaces the matching field, so earlier dialog instances are not
        /// reused.
        /// </summary>
        public static exportHexML expHexml;
        public static importHeXML impHexml;

        [CommandMethod("LI")]
        public static void AlrinorImport()
        {
            impHexml = new importHeXML();
            impHexml.ShowDialog();
        }

        [CommandMethod("LE")]
        public static void AlrinorExport()
        {
            expHexml = new exportHexML();
            expHexml.ShowDialog();
        }
    }
}
