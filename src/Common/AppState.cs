/*
 * Holds one process-wide application state value, which starts as Loading.
 */
namespace Core.Common{
	public class AppState
	{
		public static ApplicationState State = ApplicationState.Loading;
	}
}
