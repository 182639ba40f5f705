/*
 * Window whose markup binds to the Solucao it is given.
 */
using com.torroria.domain;

namespace WpfControlLibrary {
	public partial class WindowSolucao : WindowBase {

		public WindowSolucao(Solucao solucao) {

			InitializeComponent();
			DataContext = solucao;
		}
	}
}
