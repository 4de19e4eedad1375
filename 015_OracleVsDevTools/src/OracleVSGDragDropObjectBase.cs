/*
 * Connects drag-and-drop objects from the UIL layer to Visual Studio's toolbox drag-and-drop.
 * Component-creating objects build one toolbox item around themselves. AddToDataObject serializes
 * that item through IToolboxService and copies every resulting format into the outgoing data
 * object. The data-wizard subclass hands component creation to
 * OracleUILDataAdapterWizard.DoDragDrop along with the designer host.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    internal abstract class OracleVSGDragDropObjectBase
    {
        internal abstract void AddToDataObject(IDataObject dataObject);

        internal readonly OracleUILDragDropObjectBase UILDragDropObject;

        internal OracleVSGDragDropObjectBase(OracleUILDragDropObjectBase uil)
        {
            this.UILDragDropObject = uil;
        }
    }

    internal abstract class OracleVSGDragDropCompBase : OracleVSGDragDropObjectBase
    {
        protected OracleVSGDragDropCompToolboxItem m_tbItem;

        internal abstract IComponent[] OnCreateComponents(IDesignerHost host);

        protected OracleVSGDragDropCompBase(OracleUILDragDropObjectBase uil)
            : base(uil)
        {
            // The toolbox item is created once per object and reused for every later
            // serialization.
            m_tbItem = new OracleVSGDragDropCompToolboxItem(this);
        }

        /// <summary>
        /// Copies each format of the serialized toolbox item, together with its data, into
        /// dataObject. GetFormats(true) also lists formats the data can be converted to.
        /// </summary>
        internal override void AddToDataObject(IDataObject dataObject)
        {
            OracleSVCDbg.Assert(dataObject != null, "dataObject cannot be null");

            OracleVSGPkg pkg = OracleUILGlobal.VSGPkg;
            IToolboxService toolboxSvc =
                (IToolboxService)pkg.ServiceProvider.GetService(typeof(IToolboxService), typeof(IToolboxService));

            IDataObject src =
                (IDataObject)toolboxSvc.SerializeToolboxItem(m_tbItem);

            string[] fmts = src.GetFormats(true);
            foreach (string fmt in fmts)
            {
                OracleSVCDbg.WriteLine("{0}", fmt);
                object obj = src.GetData(fmt);
                dataObject.SetData(fmt, obj);
            }
        }
    }

    internal sealed class OracleVSGDragDropDataWizComp : OracleVSGDragDropCompBase
    {
        internal readonly OracleUILDragDropDataWizComp UILDragDropDataWizComp;

        internal OracleVSGDragDropDataWizComp(OracleUILDragDropDataWizComp uil)
            : base(uil)
        {
            UILDragDropDataWizComp = uil;
        }
        internal override void AddToDataObject(IDataObject dataObject)
        {
            OracleSVCDbg.WriteLine(UILDragDropDataWizComp.ComponentNamePrefix);
            base.AddToDataObject(dataObject);
        }

        internal override IComponent[] OnCreateComponents(IDesignerHost host)
        {
            return OracleUILDataAdapterWizard.DoDragDrop(UILDragDropDataWizComp, host);
        }
    }
}
