using System;

namespace EvreRex.Common
{
	/// <summary>
	/// Base for classes that follow the Dispose pattern: Dispose() and the finalizer both end in
	/// Dispose(bool), which subclasses override.
	/// </summary>
	public abstract class DisposableObject : IDisposable
	{
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool bDisposing)
		{
		}

		~DisposableObject()
		{
			Dispose(false);
		}
	}
}
