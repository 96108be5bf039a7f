using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace KonfigWerkzeug
{
	public class CMDArguments
	{
		private StringDictionary Params;
		public StringDictionary Parameters
		{
			get { return Params; }
			set { Params = value; }
		}
		// Constructor
		public CMDArguments(string[] Args)
		{
			Parameters = new StringDictionary();
			// Only the first '=' or ':' after a switch prefix splits, so /param3:"Test-:-work" gives the
			// name param3 and the value Test-:-work, and a separate value such as C:\a.mem stays whole. A
			// leading prefix leaves an empty first part, which is why a bare switch gives two parts.
			Regex _Spliter = new Regex(@"^-{1,2}|^/|(?<=^(?:-{1,2}|/)[^=:]*)[=:]",RegexOptions.IgnoreCase|RegexOptions.Compiled);

			Regex _Remover = new Regex(@"^['""]?(.*?)['""]?$",RegexOptions.IgnoreCase|RegexOptions.Compiled);

			string _Parameter = null;
			string[] Parts;

			// Valid parameters forms:
			// {-,/,--}param{ ,=,:}((",')value(",'))
			// Examples: 
			// -param1 value1 --param2 /param3:"Test-:-work" 
			//   /param4=happy -param5 '--=nice=--'
			foreach(string Txt in Args)
			{
				// Look for new parameters (-,/ or --) and a possible enclosed value (=,:)
				Parts = _Spliter.Split(Txt,3);

				switch(Parts.Length)
				{
					// Found a value (for the last parameter found (space separator))
					case 1:
						if(_Parameter != null)
						{
							// The first occurrence of a switch wins and later ones are dropped.
							// StringDictionary matches keys case-insensitively.
							if(!Parameters.ContainsKey(_Parameter)) 
							{
								Parts[0] = _Remover.Replace(Parts[0],"$1");
								Parameters.Add(_Parameter,Parts[0]);
							}
							_Parameter=null;
						}
						// else Error: no parameter waiting for a value (skipped)
						break;

					// Found just a parameter
					case 2:
						// The last parameter is still waiting. With no value, set it to true.
						if(_Parameter!=null)
						{
							if(!Parameters.ContainsKey(_Parameter)) 
								Parameters.Add(_Parameter,"true");
						}
						_Parameter=Parts[1];
						break;

					// Parameter with enclosed value
					case 3:
						// The last parameter is still waiting. With no value, set it to true.
						if(_Parameter!=null)
						{
							if(!Parameters.ContainsKey(_Parameter)) 
								Parameters.Add(_Parameter,"true");
						}

						_Parameter = Parts[1];

						// Remove possible enclosing characters (",')
						if(!Parameters.ContainsKey(_Parameter))
						{
							Parts[2] = _Remover.Replace(Parts[2],"$1");
							Parameters.Add(_Parameter,Parts[2]);
						}

						_Parameter=null;
						break;
				}
			}
			// In case a parameter is still waiting
			if(_Parameter!=null)
			{
				if(!Parameters.ContainsKey(_Parameter)) 
					Parameters.Add(_Parameter,"true");
			}
		}
		// Retrieve a parameter value if it exists
		public string this[string Param]
		{
			get
			{
				// Returns null when the switch was not given.
				return(Parameters[Param]);
			}
		}
	}
}
