using System.Collections.Generic;

namespace PRITAVIA {
    /**
     * Class in which objects get stored so they only get released when the garbage collector decides to do so.
     **/
    internal class ObjectStorage : System.IDisposable {
        List<object> objects;
        static ObjectStorage instance;

        public static ObjectStorage Instance {
            get {
                if(instance == null) {
                    instance = new ObjectStorage();
                }

                return instance;
            }
        }

        ObjectStorage() {
            objects = new List<object>();
        }

        public T StoreObject<T>(T o) {
            objects.Add(o);
            return o;
        }
        public void ReleaseObject(object o) {
            // Compares by reference and removes every entry, so an object stored twice is released
            // by one call.
            objects.RemoveAll(x => x == o);
        }
        public void Dispose() {
            // The shared instance stays usable after this.
            objects.Clear();
        }

    }
}
