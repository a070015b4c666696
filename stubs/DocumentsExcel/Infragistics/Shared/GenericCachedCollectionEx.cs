// Stand-in for the format element cache with a default element: it keeps the default element it is given and nothing
// more than GenericCachedCollection does.
namespace Infragistics.Shared
{
	internal class GenericCachedCollectionEx<T> : GenericCachedCollection<T> where T : class
	{
		public T DefaultElement { get; set; }
	}
}
