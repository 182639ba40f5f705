/*
 * Window whose markup binds to the Problema it is given.
 */
using com.torroria.domain;

namespace WpfControlLibrary {
	public partial class WindowProblema : WindowBase {

		public WindowProblema(Problema problema) {

			InitializeComponent();
			DataContext = problema;
		}
	}
}
