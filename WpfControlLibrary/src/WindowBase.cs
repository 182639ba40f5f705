/*
 * Each derived window reports a screen view under its runtime type name.
 */
using System.Windows;
using com.torroria.UIHelper;

namespace WpfControlLibrary {
	public class WindowBase : Window {
		public WindowBase() {
			Analytics.Client.TrackScreenView(GetType().Name);
		}
	}
}
