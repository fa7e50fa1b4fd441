/*
 * System-wide option read by VideoController: when set, the move guide lights only the first
 * display move of the current action instead of all of them.
 */
public static class SystemOptionSettings
{
	public static bool OnlyDisplayFirstActionInput = false;
}
