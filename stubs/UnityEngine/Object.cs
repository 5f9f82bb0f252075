// Stand-in for Unity's UnityEngine.Object: a name, destruction that makes the object compare equal
// to null (as a component made with new, not by AddComponent, does), and the static lookups the
// scripts call. There is no native side.
namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed || a is Component { gameObject: null };
            bool bNull = b is null || b.destroyed || b is Component { gameObject: null };
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o.destroyed && !(o is Component { gameObject: null });
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name;
        }

        // Like Unity, the object goes at the end of the current frame.
        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go.transform.Root().gameObject.keptOnLoad = true;
        }
    }
}
