using System;
using System.Threading;
using System.Threading.Tasks;

namespace NorbeRex.SharedResources.Extensions
{
	public static class TaskExtensions
	{
		public static Task Continue<T>(this Task<T> task, Action<Task<T>> action)
		{
			//We need to capture the current synchronization context in order
			//to update the UI in our UI application.
			//For console applications the synchronization context can be null.
			SynchronizationContext context = SynchronizationContext.Current;

			return task.ContinueWith(t =>
			{
				if (context == null)
					action(t);
				else
					context.Post(o => action(t), null);
			});
		}


		public static void LogExceptions(this Task task)
		{
			//Only log exceptions when task is actually faulted.
			task.ContinueWith(t =>
			{
				if (t.Exception == null) return;

				var ae = t.Exception.Flatten();
				foreach (var e in ae.InnerExceptions)
				{
					LogException(e);
				}
			},
			TaskContinuationOptions.OnlyOnFaulted);
		}

		private static void LogException(Exception exception)
		{
			System.Diagnostics.Trace.TraceError(exception.ToString());
		}

	}
}
