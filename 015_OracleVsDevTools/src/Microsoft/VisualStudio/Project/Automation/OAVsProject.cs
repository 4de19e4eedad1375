/*
 * Exposes a project node through the VSLangProj VSProject automation interface for COM clients.
 * The working members delegate to the wrapped ProjectNode: DTE asks the node's site for the
 * service, Project returns the node's automation object, References returns the reference
 * container's automation object, and BuildManager wraps the node in a new OABuildManager on each
 * read. Events is created on first read and cached in a field.
 */
using System;
using System.Runtime.InteropServices;
using EnvDTE80;
using VSLangProj;
using VSLangProj80;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Project.Automation
{
	[ComVisible(true)]
	public class OAVSProject : VSProject
	{
#region fields
		/// <summary>
		/// The wrapped node that every delegating member reads through; it is set only by the
		/// constructor.
		/// </summary>
		private ProjectNode project = null;

		/// <summary>
		/// Created lazily by Events and reused afterwards, so later reads return the same events
		/// object.
		/// </summary>
		private OAVSProjectEvents events;
#endregion

		public OAVSProject(ProjectNode project)
		{
			this.project = project;
		}

#region VSProject methods
		public virtual EnvDTE.ProjectItem AddWebReference(string bstrUrl)
		{
			throw new System.NotImplementedException();
		}

		public virtual BuildManager BuildManager
		{
			get
			{
				// A new OABuildManager is built on each read, so two reads give two distinct
				// wrappers over the same node.
				return new OABuildManager(this.project);
			}
		}

		public virtual void CopyProject(string bstrDestFolder, string bstrDestUNCPath, prjCopyProjectOption copyProjectOption, string bstrUsername, string bstrPassword)
		{
			throw new System.NotImplementedException();
		}

		public virtual EnvDTE.ProjectItem CreateWebReferencesFolder()
		{
			throw new System.NotImplementedException();
		}

		/// <summary>EnvDTE.DTE object related to this Project.</summary>
		public virtual EnvDTE.DTE DTE
		{
			get
			{
				// Resolved through the node's site on every read; a null service gives null, and a
				// service of another type makes the cast throw.
				return (EnvDTE.DTE)this.project.Site.GetService(typeof(EnvDTE.DTE));
			}
		}

		/// <summary>
		/// VSLangProj.VSProjectEvents related to this project.
		/// </summary>
		public virtual VSProjectEvents Events
		{
			get
			{
				if(this.events == null)
				{
					this.events = new OAVSProjectEvents(this);
				}
				return this.events;
			}
		}

		public virtual void Exec(prjExecCommand command, int bSuppressUI, object varIn, out object pVarOut)
		{
			throw new System.NotImplementedException();
		}

		public virtual void GenerateKeyPairFiles(string strPublicPrivateFile, string strPublicOnlyFile)
		{
			throw new System.NotImplementedException();
		}

		public virtual string GetUniqueFilename(object pDispatch, string bstrRoot, string bstrDesiredExt)
		{
			throw new System.NotImplementedException();
		}

		public virtual Imports Imports
		{
			get
			{
				throw new System.NotImplementedException();
			}
		}

		/// <summary>
		/// Returns the Project object
		/// </summary>
		public virtual EnvDTE.Project Project
		{
			get
			{
				// The as cast yields null when the node's automation object is not an
				// EnvDTE.Project.
				return this.project.GetAutomationObject() as EnvDTE.Project;
			}
		}

		/// <summary>
		/// Returns the References collection for the project.
		/// </summary>
		public virtual References References
		{
			get
			{
				// This is null when the node has no reference container or the container is not a
				// ReferenceContainerNode, and the property then returns null instead of throwing.
				ReferenceContainerNode referenceContainer = this.project.GetReferenceContainer() as ReferenceContainerNode;
				if(referenceContainer == null)
				{
					return null;
				}
				return referenceContainer.Object as References;
			}
		}

		public virtual void Refresh()
		{
			throw new System.NotImplementedException();
		}

		public virtual string TemplatePath
		{
			get
			{
				throw new System.NotImplementedException();
			}
		}

		public virtual EnvDTE.ProjectItem WebReferencesFolder
		{
			get
			{
				throw new System.NotImplementedException();
			}
		}

		public virtual bool WorkOffline
		{
			get
			{
				throw new System.NotImplementedException();
			}
			set
			{
				throw new System.NotImplementedException();
			}
		}
#endregion
	}
}
