/*
 * Supplies tip text for text line markers. CreateMarker builds a client holding the text, asks the
 * text buffer for one marker over the given span, and hands back the marker only when the call
 * succeeds, returning the HRESULT either way. The buffer later calls back through
 * IVsTextMarkerClient, where GetTipText and GetMarkerCommandInfo return the stored text and the
 * other callbacks do nothing.
 */
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.TextManager.Interop;

namespace Oracle.VsDevTools
{
	public class OracleVSGTextMarkerClient : IVsTextMarkerClient
	{
		private string m_tipText;
		
		/// <summary>
		/// Tip text defaults to empty rather than null when none is given.
		/// </summary>
		public OracleVSGTextMarkerClient()
		{
			m_tipText = string.Empty;
		}

		public OracleVSGTextMarkerClient(string tipText)
		{
			m_tipText = tipText;
		}

		public static int CreateMarker(MARKERTYPE markerType, TextSpan span, string tipText, IVsTextLines textlines, out IVsTextLineMarker textLineMarker)
		{
			textLineMarker = null;
			OracleVSGTextMarkerClient client = new OracleVSGTextMarkerClient(tipText);
			// The buffer fills this one-element array with the new marker on success;
			// textLineMarker stays null on failure.
			IVsTextLineMarker[] requestedTextMarkers = new IVsTextLineMarker[1];
			int result = textlines.CreateLineMarker((int) markerType, span.iStartLine, span.iStartIndex,
													span.iEndLine, span.iEndIndex, client, requestedTextMarkers);
			if (OracleEXTCom.SUCCEEDED(result))
			{
				textLineMarker = requestedTextMarkers[0];
			}
			return result;
		}


		#region IVsTextMarkerClient Members


		int IVsTextMarkerClient.GetMarkerCommandInfo(IVsTextMarker pMarker, int iItem, string[] pbstrText, uint[] pcmdf)
		{
			pcmdf = null;
			pbstrText[0] = m_tipText;
			return VSConstants.S_OK;
		}

		void IVsTextMarkerClient.MarkerInvalidated()
		{
		}

		void IVsTextMarkerClient.OnAfterSpanReload()
		{
		}

		void IVsTextMarkerClient.OnBufferSave(string pszFileName)
		{
		}

		void IVsTextMarkerClient.OnBeforeBufferClose()
		{
		}

		int IVsTextMarkerClient.ExecMarkerCommand(IVsTextMarker pMarker, int iItem)
		{
			return VSConstants.S_OK;
		}

		int IVsTextMarkerClient.OnAfterMarkerChange(IVsTextMarker pMarker)
		{
			return VSConstants.S_OK;
		}

		int IVsTextMarkerClient.GetTipText(IVsTextMarker pMarker, string[] pbstrText)
		{
			pbstrText[0] = m_tipText;
			return VSConstants.S_OK;
		}

		#endregion
	}
}
