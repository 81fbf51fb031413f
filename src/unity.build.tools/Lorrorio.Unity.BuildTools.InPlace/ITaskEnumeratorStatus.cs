namespace Lorrorio.Core
{
	/// <summary>What a task run as an enumerator reports at each step.</summary>
	public interface ITaskEnumeratorStatus
	{
		bool IsActive { get; }
		string Error { get; }
	}
}
