using System.Windows.Forms;

namespace Notation
{
	/// <summary>
	/// Base class of the program's forms.
	/// </summary>
	public class FormBase : Form
	{
	}
}
