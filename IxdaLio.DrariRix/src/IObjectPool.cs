/*
 * Pool that hands out objects, takes them back and can be cleared.
 */
namespace IxdaLio.DrariRix {
	public interface IObjectPool {
		void Clear();
		object GetObject();
		void ReleaseAllObjects(bool keepInUse);
		void ReleaseObject(object obj, bool keepInUse);
	}
}
