/*
 * Lists the three values an SSMFileType can hold.
 */
using System.Windows.Forms;

namespace Obdelin.DataExpress
{
	#region Enums

	public enum SSMFileType
	{
		/// <summary>
		/// Default numbering applies: these members are 0, 1 and 2.
		/// </summary>
		SS105,
		SS125_133,
        SS125_141
	}

	#endregion
}
