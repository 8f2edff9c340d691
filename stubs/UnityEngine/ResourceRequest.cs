// Stand-in for Unity's engine (UnityEngine): an asynchronous Resources load.
namespace UnityEngine
{
	public class ResourceRequest : AsyncOperation
	{
		Object loaded;

		internal ResourceRequest(Object asset) : base(null)
		{
			loaded = asset;
		}

		public Object asset
		{
			get { return loaded; }
		}
	}
}
