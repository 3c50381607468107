/*
 * Contract for setting the status bar's info and action texts.
 */
namespace ApplicationInterface
{
	public interface IStatusBarManager
	{
		void SetInfoString(string text);

		void SetActionText(string text);
	}
}
