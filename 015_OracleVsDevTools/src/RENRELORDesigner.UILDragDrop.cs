/*
 * Keeps a mutable list of drag-drop objects behind a read-only view, so other code can enumerate
 * them while only this container's methods change them; a companion container is built around this
 * instance.
 */
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Designer.Interfaces;
using Microsoft.VisualStudio.Shell.Design;
namespace Oracle.VsDevTools
{
    internal sealed class OracleUILDragDropContainer
    {
        internal readonly ICollection UILDragDropObjects;
        internal readonly OracleVSGDragDropContainer VSGDragDropContainer;
        private ArrayList m_uilDragDropObjects;
        //ctor
        internal OracleUILDragDropContainer()
        {
            m_uilDragDropObjects = new ArrayList();
            // ArrayList.ReadOnly wraps rather than copies, so the view shows later additions and
            // removals.
            UILDragDropObjects = ArrayList.ReadOnly(m_uilDragDropObjects);
            // Created last, so the list and its view already exist when the companion receives
            // this instance.
            VSGDragDropContainer = new OracleVSGDragDropContainer(this);
        }

        //methods
        internal void ClearObjects()
        {
            m_uilDragDropObjects.Clear();
        }
        internal void AddObject(OracleUILDragDropObjectBase dragDropObject)
        {
            m_uilDragDropObjects.Add(dragDropObject);
        }
        internal void RemoveObject(OracleUILDragDropObjectBase dragDropObject)
        {
            // Removes only the first matching entry and does nothing if the object is absent,
            // while AddObject allows duplicates.
            m_uilDragDropObjects.Remove(dragDropObject);
        }
    } //OracleUILDragDropContainer
}
