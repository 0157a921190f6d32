// Stand-in for Unity: Object, GameObject, Component, MonoBehaviour and Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only GameObjects can be destroyed here, because any other Object fails the cast. Unity's
    /// Destroy on a component removes just that component.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        // 破棄したオブジェクトはnullと同じに見える（Unityと同じ）
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        // t秒後（スケール時間）にゲームオブジェクトを子と一緒に破棄する
        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.destroys.Add(((GameObject)obj, Time.time + t));
        }

        // プレハブを複製してシーンに置く（コンポーネントのフィールドも写す）
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            clone.transform.localScale = original.transform.localScale;
            clone.transform.position = position;
            clone.transform.localRotation = rotation;
            // Unlike Unity, the clone gets no child objects. Each component is a shallow
            // MemberwiseClone, so fields that hold lists or objects still point at the original's
            // instances, where Unity remaps references inside the copied object.
            foreach (Component c in original.components.Skip(1))
            {
                Component copy = (Component)c.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            return clone;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        // シーン上の有効なオブジェクトを名前で探す
        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.Active().FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started, enabledNow;

        // コルーチンの最初の一歩はすぐに走る
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Coroutine c = new Engine.Coroutine { owner = this, routine = routine };
            if (c.Advance()) Engine.coroutines.Add(c);
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation = Quaternion.identity;
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Quaternion rotation => parent == null ? localRotation : parent.rotation * localRotation;
        Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        // 子の位置は親の位置・回転・スケールについていく
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = rotation.Inverse() * (p - position);
            return new Vector3(q.x / lossyScale.x, q.y / lossyScale.y, q.z / lossyScale.z);
        }

        // 親を変えても世界の位置は変わらない
        public void SetParent(Transform p)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = world;
        }
    }

    public class SerializeField : Attribute { }
}
