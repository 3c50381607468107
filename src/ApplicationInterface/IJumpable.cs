/*
 * Contract for jumping to a console row's target and reporting why it failed.
 */
namespace ApplicationInterface
{
	public enum JumpResult
	{
		Success,
		NoDatabaseOpened,
		TargetNotFound
	}

	public interface IJumpable
	{
		JumpResult JumpTo(ConsoleRowTarget target);
	}
}
