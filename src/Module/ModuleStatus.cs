/*
 * Holds an active flag and a sort order; new instances are active and placed last.
 */
namespace Lanreren
{
	public class ModuleStatus
	{
		public ModuleStatus()
		{
			Order = int.MaxValue;
			Active = true;
		}

		public bool Active { get; set; }
		public int Order { get; set; }
	}
}
