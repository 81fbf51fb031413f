namespace Lorrorio.Core
{
	/// <summary>The status of a task run as an enumerator: still active, succeeded, or failed with an error.</summary>
	public class TaskEnumeratorStatus : ITaskEnumeratorStatus
	{
		public static readonly TaskEnumeratorStatus Active = new TaskEnumeratorStatus(true, null);
		public static readonly TaskEnumeratorStatus Success = new TaskEnumeratorStatus(false, null);

		private readonly bool m_active;
		private readonly string m_error;

		private TaskEnumeratorStatus(bool active, string error)
		{
			m_active = active;
			m_error = error;
		}

		public static TaskEnumeratorStatus CreateError(string error)
		{
			return new TaskEnumeratorStatus(false, error);
		}

		public bool IsActive { get { return m_active; } }
		public string Error { get { return m_error; } }
	}
}
