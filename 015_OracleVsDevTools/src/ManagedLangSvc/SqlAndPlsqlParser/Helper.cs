using System;
using System.Collections;
using System.IO;
using System.Text;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
	/// <summary>
	/// Splits a string into tokens at delimiter characters.
	/// </summary>
	public class StringTokenizer
	{
		private ArrayList m_tokens = null;
        private int       m_curIdx = -1;

        public StringTokenizer(string src, 
                               string ptrn, 
                               bool includeDelims
                               )
		{
            // Throw it to a higher layer, we need caller information to log errors.
            if(src == string.Empty || ptrn == string.Empty) throw new InvalidOperationException("src or pattern cannot be null");
            
            // "char char char" ->["char", "char", "char"]
            m_tokens = tokenize(src, ptrn, includeDelims); 
            // An empty token list leaves the index at -1, so hasMoreTokens returns false at once.
            m_curIdx = (m_tokens.Count> 0)? 0: -1;
		}
        
        /// <summary>
        ///  The string is split at each character found in the pattern.
        /// </summary>
        /// <returns>
        ///  list of the tokens of src
        /// </returns>
        private ArrayList tokenize(string src,  // "char char char"
                                   string ptrn, // " " (delimit as in space)
                                   bool includeDelims // indicates whether to return pattern as well.)
                                   ){

            int      sPos = 0;
            int      ePos = 0;

            ArrayList retList = new ArrayList();
            while (sPos < src.Length)
            {
                
                // Reaching the end of src counts as a delimiter, so the last token is flushed;
                // runs of delimiters yield no empty tokens, so "a  b" gives ["a","b"].
                if(ePos == src.Length || ptrn.IndexOf(src[ePos]) >= 0)
                {  
                    // We encountered a match
                    if(sPos != ePos)
                        retList.Add(src.Substring(sPos,ePos-sPos));
                    
                    // When we find a pattern, we add this to the list as well (if needed)
                    if(includeDelims && ePos< src.Length)
                        retList.Add(src.Substring(ePos,1));
                    
                    // The next token starts just after the delimiter; for "a,b" with "," this
                    // moves sPos from 0 to 2 and yields "a" then "b".
                    sPos = ePos = ePos + 1;
                }
                else
                {
                    ePos ++;
                }
            }

            return retList;
        }

        #region Externally Exposed methods (similar to the java versions)
        
        public bool hasMoreTokens()
        {
            return (m_curIdx >= 0 && m_curIdx < m_tokens.Count);
        }

        /// <summary>
        /// There is no bounds check; a call after hasMoreTokens returns false throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public string nextToken(){
            return (string)m_tokens[m_curIdx++];
        }
        #endregion
	}
	
	/// <summary>
	/// Read resources from the files
	/// </summary>
	public class ReadResourceFiles{
        public static object ReadResource(FileResouces fResource){
            String bnfString;
            // Any value other than SerializedSqlBNF loads the PL/SQL grammar.
            if(fResource == FileResouces.SerializedSqlBNF)
            {
                bnfString = Parser.serializedSqlBNF;                
            }
            else
            {                
                bnfString = Parser.serializedPlsqlBNF;           
            }
            // The grammar string is encoded as UTF-8, matching the StreamReader's default decoding.
            byte[] bnfBytes = System.Text.Encoding.UTF8.GetBytes(bnfString);
            MemoryStream lParserSer = new MemoryStream(bnfBytes);
            StreamReader lStreamReader = new StreamReader(lParserSer);
            InputStream is1 = new InputStream(lStreamReader);
            
            object retObj = null;           
            // A constructor never returns null, so the check always passes.
            if (is1 != null)
            {
                retObj = is1.readObject();
                is1.close();
            }
            return retObj;
		}
    }
}
