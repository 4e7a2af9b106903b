/*
 * Callback a listener implements to hear that the image stored under a key has changed.
 */
namespace MonoDroid.UrlImageStore
{
	public interface IUrlImageUpdated<TKey>
	{
		void UrlImageUpdated(TKey id);
	}
}
