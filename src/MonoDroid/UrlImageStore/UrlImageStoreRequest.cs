/*
 * Carries an image id, its source URL and the callback to notify.
 */
namespace MonoDroid.UrlImageStore
{
	public class UrlImageStoreRequest<TKey>
	{
		public TKey Id { get; set; }

		public string Url { get; set; }

		public IUrlImageUpdated<TKey> Notify { get; set; }
	}
}
