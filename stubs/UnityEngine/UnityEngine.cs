// Stand-in for the Unity engine (UnityEngine.dll).
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() => throw new System.NotImplementedException();
        public static void Destroy(Object obj) => throw new System.NotImplementedException();
        public static void Destroy(Object obj, float t) => throw new System.NotImplementedException();
        public static void DestroyImmediate(Object obj) => throw new System.NotImplementedException();
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => throw new System.NotImplementedException();
        public static void DestroyObject(Object obj) => throw new System.NotImplementedException();
        public static void DestroyObject(Object obj, float t) => throw new System.NotImplementedException();
        public static void DontDestroyOnLoad(Object target) => throw new System.NotImplementedException();
        public static Object Instantiate(Object original) => throw new System.NotImplementedException();
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => throw new System.NotImplementedException();
        public static T Instantiate<T>(T original) where T : Object => throw new System.NotImplementedException();
        public static Object FindObjectOfType(Type type) => throw new System.NotImplementedException();
        public static T FindObjectOfType<T>() where T : Object => throw new System.NotImplementedException();
        public static Object[] FindObjectsOfType(Type type) => throw new System.NotImplementedException();
        public static T[] FindObjectsOfType<T>() where T : Object => throw new System.NotImplementedException();
        public static implicit operator bool(Object exists) => throw new System.NotImplementedException();
        public static bool operator ==(Object x, Object y) => throw new System.NotImplementedException();
        public static bool operator !=(Object x, Object y) => throw new System.NotImplementedException();
        public override bool Equals(object o) => throw new System.NotImplementedException();
        public override int GetHashCode() => throw new System.NotImplementedException();
        public override string ToString() => throw new System.NotImplementedException();
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(string className) => throw new System.NotImplementedException();
        public static ScriptableObject CreateInstance(Type type) => throw new System.NotImplementedException();
        public static T CreateInstance<T>() where T : ScriptableObject => throw new System.NotImplementedException();
    }

    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
    public enum Space { World = 0, Self = 1 }

    public class Component : Object
    {
        public Transform transform { get; }
        public GameObject gameObject { get; }
        public string tag { get; set; }
        // Unity 4 shortcut properties
        public Renderer renderer { get; }
        public Collider collider { get; }
        public Collider2D collider2D { get; }
        public Rigidbody rigidbody { get; }
        public Rigidbody2D rigidbody2D { get; }
        public Animation animation { get; }
        public AudioSource audio { get; }
        public Camera camera { get; }
        public ParticleSystem particleSystem { get; }
        public T GetComponent<T>() where T : Component => throw new System.NotImplementedException();
        public Component GetComponent(Type type) => throw new System.NotImplementedException();
        public Component GetComponent(string type) => throw new System.NotImplementedException();
        public T GetComponentInChildren<T>() where T : Component => throw new System.NotImplementedException();
        public T GetComponentInChildren<T>(bool includeInactive) where T : Component => throw new System.NotImplementedException();
        public Component GetComponentInChildren(Type t) => throw new System.NotImplementedException();
        public T[] GetComponentsInChildren<T>() where T : Component => throw new System.NotImplementedException();
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component => throw new System.NotImplementedException();
        public Component[] GetComponentsInChildren(Type t) => throw new System.NotImplementedException();
        public Component[] GetComponentsInChildren(Type t, bool includeInactive) => throw new System.NotImplementedException();
        public T GetComponentInParent<T>() where T : Component => throw new System.NotImplementedException();
        public T[] GetComponentsInParent<T>() where T : Component => throw new System.NotImplementedException();
        public T[] GetComponents<T>() where T : Component => throw new System.NotImplementedException();
        public Component[] GetComponents(Type type) => throw new System.NotImplementedException();
        public bool CompareTag(string tag) => throw new System.NotImplementedException();
        public void SendMessage(string methodName) => throw new System.NotImplementedException();
        public void SendMessage(string methodName, object value) => throw new System.NotImplementedException();
        public void SendMessage(string methodName, object value, SendMessageOptions options) => throw new System.NotImplementedException();
        public void SendMessage(string methodName, SendMessageOptions options) => throw new System.NotImplementedException();
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => throw new System.NotImplementedException();
        public void BroadcastMessage(string methodName) => throw new System.NotImplementedException();
        public void BroadcastMessage(string methodName, object parameter) => throw new System.NotImplementedException();
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => throw new System.NotImplementedException();
        public void BroadcastMessage(string methodName, SendMessageOptions options) => throw new System.NotImplementedException();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; }
        public bool isActiveAndEnabled { get; }
    }

    public class Coroutine : YieldInstruction { }
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { public WaitForSeconds(float seconds) => throw new System.NotImplementedException(); }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; }
        public float progress { get; }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; }
    }

    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout { get; set; }
        public Coroutine StartCoroutine(IEnumerator routine) => throw new System.NotImplementedException();
        public Coroutine StartCoroutine(string methodName) => throw new System.NotImplementedException();
        public Coroutine StartCoroutine(string methodName, object value) => throw new System.NotImplementedException();
        public Coroutine StartCoroutine_Auto(IEnumerator routine) => throw new System.NotImplementedException();
        public void StopCoroutine(string methodName) => throw new System.NotImplementedException();
        public void StopCoroutine(IEnumerator routine) => throw new System.NotImplementedException();
        public void StopCoroutine(Coroutine routine) => throw new System.NotImplementedException();
        public void StopAllCoroutines() => throw new System.NotImplementedException();
        public void Invoke(string methodName, float time) => throw new System.NotImplementedException();
        public void InvokeRepeating(string methodName, float time, float repeatRate) => throw new System.NotImplementedException();
        public void CancelInvoke() => throw new System.NotImplementedException();
        public void CancelInvoke(string methodName) => throw new System.NotImplementedException();
        public bool IsInvoking() => throw new System.NotImplementedException();
        public bool IsInvoking(string methodName) => throw new System.NotImplementedException();
        public static void print(object message) => throw new System.NotImplementedException();
    }

    public sealed class GameObject : Object
    {
        public GameObject() => throw new System.NotImplementedException();
        public GameObject(string name) => throw new System.NotImplementedException();
        public GameObject(string name, params Type[] components) => throw new System.NotImplementedException();
        public Transform transform { get; }
        public GameObject gameObject { get; }
        public bool activeSelf { get; }
        public bool activeInHierarchy { get; }
        public bool active { get; set; }
        public bool isStatic { get; set; }
        public int layer { get; set; }
        public string tag { get; set; }
        public Renderer renderer { get; }
        public Collider collider { get; }
        public Collider2D collider2D { get; }
        public Rigidbody rigidbody { get; }
        public Animation animation { get; }
        public AudioSource audio { get; }
        public Camera camera { get; }
        public ParticleSystem particleSystem { get; }
        public void SetActive(bool value) => throw new System.NotImplementedException();
        public void SetActiveRecursively(bool state) => throw new System.NotImplementedException();
        public T GetComponent<T>() where T : Component => throw new System.NotImplementedException();
        public Component GetComponent(Type type) => throw new System.NotImplementedException();
        public Component GetComponent(string type) => throw new System.NotImplementedException();
        public T GetComponentInChildren<T>() where T : Component => throw new System.NotImplementedException();
        public T GetComponentInChildren<T>(bool includeInactive) where T : Component => throw new System.NotImplementedException();
        public Component GetComponentInChildren(Type type) => throw new System.NotImplementedException();
        public T[] GetComponentsInChildren<T>() where T : Component => throw new System.NotImplementedException();
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component => throw new System.NotImplementedException();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => throw new System.NotImplementedException();
        public T GetComponentInParent<T>() where T : Component => throw new System.NotImplementedException();
        public T[] GetComponentsInParent<T>() where T : Component => throw new System.NotImplementedException();
        public T[] GetComponents<T>() where T : Component => throw new System.NotImplementedException();
        public Component[] GetComponents(Type type) => throw new System.NotImplementedException();
        public T AddComponent<T>() where T : Component => throw new System.NotImplementedException();
        public Component AddComponent(Type componentType) => throw new System.NotImplementedException();
        public Component AddComponent(string className) => throw new System.NotImplementedException();
        public bool CompareTag(string tag) => throw new System.NotImplementedException();
        public void SendMessage(string methodName) => throw new System.NotImplementedException();
        public void SendMessage(string methodName, object value) => throw new System.NotImplementedException();
        public void SendMessage(string methodName, object value, SendMessageOptions options) => throw new System.NotImplementedException();
        public void SendMessage(string methodName, SendMessageOptions options) => throw new System.NotImplementedException();
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => throw new System.NotImplementedException();
        public void BroadcastMessage(string methodName) => throw new System.NotImplementedException();
        public void BroadcastMessage(string methodName, object parameter) => throw new System.NotImplementedException();
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => throw new System.NotImplementedException();
        public void BroadcastMessage(string methodName, SendMessageOptions options) => throw new System.NotImplementedException();
        public static GameObject Find(string name) => throw new System.NotImplementedException();
        public static GameObject FindWithTag(string tag) => throw new System.NotImplementedException();
        public static GameObject FindGameObjectWithTag(string tag) => throw new System.NotImplementedException();
        public static GameObject[] FindGameObjectsWithTag(string tag) => throw new System.NotImplementedException();
        public static GameObject CreatePrimitive(PrimitiveType type) => throw new System.NotImplementedException();
    }
    public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

    public class Transform : Component, IEnumerable
    {
        public Vector3 position { get; set; }
        public Vector3 localPosition { get; set; }
        public Vector3 eulerAngles { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public Quaternion rotation { get; set; }
        public Quaternion localRotation { get; set; }
        public Vector3 localScale { get; set; }
        public Vector3 lossyScale { get; }
        public Vector3 right { get; set; }
        public Vector3 up { get; set; }
        public Vector3 forward { get; set; }
        public Transform parent { get; set; }
        public Transform root { get; }
        public int childCount { get; }
        public bool hasChanged { get; set; }
        public Matrix4x4 localToWorldMatrix { get; }
        public Matrix4x4 worldToLocalMatrix { get; }
        public void SetParent(Transform parent) => throw new System.NotImplementedException();
        public void SetParent(Transform parent, bool worldPositionStays) => throw new System.NotImplementedException();
        public Transform GetChild(int index) => throw new System.NotImplementedException();
        public Transform Find(string name) => throw new System.NotImplementedException();
        public Transform FindChild(string name) => throw new System.NotImplementedException();
        public bool IsChildOf(Transform parent) => throw new System.NotImplementedException();
        public void DetachChildren() => throw new System.NotImplementedException();
        public void SetAsFirstSibling() => throw new System.NotImplementedException();
        public void SetAsLastSibling() => throw new System.NotImplementedException();
        public void SetSiblingIndex(int index) => throw new System.NotImplementedException();
        public int GetSiblingIndex() => throw new System.NotImplementedException();
        public void Translate(Vector3 translation) => throw new System.NotImplementedException();
        public void Translate(Vector3 translation, Space relativeTo) => throw new System.NotImplementedException();
        public void Translate(float x, float y, float z) => throw new System.NotImplementedException();
        public void Translate(float x, float y, float z, Space relativeTo) => throw new System.NotImplementedException();
        public void Rotate(Vector3 eulerAngles) => throw new System.NotImplementedException();
        public void Rotate(Vector3 eulerAngles, Space relativeTo) => throw new System.NotImplementedException();
        public void Rotate(float xAngle, float yAngle, float zAngle) => throw new System.NotImplementedException();
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) => throw new System.NotImplementedException();
        public void Rotate(Vector3 axis, float angle) => throw new System.NotImplementedException();
        public void Rotate(Vector3 axis, float angle, Space relativeTo) => throw new System.NotImplementedException();
        public void RotateAround(Vector3 point, Vector3 axis, float angle) => throw new System.NotImplementedException();
        public void LookAt(Transform target) => throw new System.NotImplementedException();
        public void LookAt(Vector3 worldPosition) => throw new System.NotImplementedException();
        public void LookAt(Vector3 worldPosition, Vector3 worldUp) => throw new System.NotImplementedException();
        public Vector3 TransformPoint(Vector3 position) => throw new System.NotImplementedException();
        public Vector3 InverseTransformPoint(Vector3 position) => throw new System.NotImplementedException();
        public Vector3 TransformDirection(Vector3 direction) => throw new System.NotImplementedException();
        public Vector3 InverseTransformDirection(Vector3 direction) => throw new System.NotImplementedException();
        public IEnumerator GetEnumerator() => throw new System.NotImplementedException();
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float this[int index] { get => throw new System.NotImplementedException(); set => throw new System.NotImplementedException(); }
        public static Vector2 zero => throw new System.NotImplementedException();
        public static Vector2 one => throw new System.NotImplementedException();
        public static Vector2 up => throw new System.NotImplementedException();
        public static Vector2 right => throw new System.NotImplementedException();
        public float magnitude => throw new System.NotImplementedException();
        public float sqrMagnitude => throw new System.NotImplementedException();
        public Vector2 normalized => throw new System.NotImplementedException();
        public void Normalize() => throw new System.NotImplementedException();
        public void Set(float new_x, float new_y) => throw new System.NotImplementedException();
        public static float Distance(Vector2 a, Vector2 b) => throw new System.NotImplementedException();
        public static float Dot(Vector2 lhs, Vector2 rhs) => throw new System.NotImplementedException();
        public static float Angle(Vector2 from, Vector2 to) => throw new System.NotImplementedException();
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => throw new System.NotImplementedException();
        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta) => throw new System.NotImplementedException();
        public static Vector2 Scale(Vector2 a, Vector2 b) => throw new System.NotImplementedException();
        public static Vector2 Min(Vector2 lhs, Vector2 rhs) => throw new System.NotImplementedException();
        public static Vector2 Max(Vector2 lhs, Vector2 rhs) => throw new System.NotImplementedException();
        public static Vector2 ClampMagnitude(Vector2 vector, float maxLength) => throw new System.NotImplementedException();
        public static Vector2 operator +(Vector2 a, Vector2 b) => throw new System.NotImplementedException();
        public static Vector2 operator -(Vector2 a, Vector2 b) => throw new System.NotImplementedException();
        public static Vector2 operator -(Vector2 a) => throw new System.NotImplementedException();
        public static Vector2 operator *(Vector2 a, float d) => throw new System.NotImplementedException();
        public static Vector2 operator *(float d, Vector2 a) => throw new System.NotImplementedException();
        public static Vector2 operator /(Vector2 a, float d) => throw new System.NotImplementedException();
        public static bool operator ==(Vector2 lhs, Vector2 rhs) => throw new System.NotImplementedException();
        public static bool operator !=(Vector2 lhs, Vector2 rhs) => throw new System.NotImplementedException();
        public static implicit operator Vector2(Vector3 v) => throw new System.NotImplementedException();
        public static implicit operator Vector3(Vector2 v) => throw new System.NotImplementedException();
        public override bool Equals(object other) => throw new System.NotImplementedException();
        public override int GetHashCode() => throw new System.NotImplementedException();
        public override string ToString() => throw new System.NotImplementedException();
        public string ToString(string format) => throw new System.NotImplementedException();
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) { this.x = x; this.y = y; this.z = 0; }
        public float this[int index] { get => throw new System.NotImplementedException(); set => throw new System.NotImplementedException(); }
        public static Vector3 zero => throw new System.NotImplementedException();
        public static Vector3 one => throw new System.NotImplementedException();
        public static Vector3 up => throw new System.NotImplementedException();
        public static Vector3 down => throw new System.NotImplementedException();
        public static Vector3 left => throw new System.NotImplementedException();
        public static Vector3 right => throw new System.NotImplementedException();
        public static Vector3 forward => throw new System.NotImplementedException();
        public static Vector3 back => throw new System.NotImplementedException();
        public float magnitude => throw new System.NotImplementedException();
        public float sqrMagnitude => throw new System.NotImplementedException();
        public Vector3 normalized => throw new System.NotImplementedException();
        public void Normalize() => throw new System.NotImplementedException();
        public void Set(float new_x, float new_y, float new_z) => throw new System.NotImplementedException();
        public void Scale(Vector3 scale) => throw new System.NotImplementedException();
        public static float Distance(Vector3 a, Vector3 b) => throw new System.NotImplementedException();
        public static float Dot(Vector3 lhs, Vector3 rhs) => throw new System.NotImplementedException();
        public static Vector3 Cross(Vector3 lhs, Vector3 rhs) => throw new System.NotImplementedException();
        public static float Angle(Vector3 from, Vector3 to) => throw new System.NotImplementedException();
        public static float Magnitude(Vector3 a) => throw new System.NotImplementedException();
        public static Vector3 Normalize(Vector3 value) => throw new System.NotImplementedException();
        public static Vector3 Lerp(Vector3 from, Vector3 to, float t) => throw new System.NotImplementedException();
        public static Vector3 Slerp(Vector3 from, Vector3 to, float t) => throw new System.NotImplementedException();
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) => throw new System.NotImplementedException();
        public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta) => throw new System.NotImplementedException();
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime) => throw new System.NotImplementedException();
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime, float maxSpeed) => throw new System.NotImplementedException();
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime, float maxSpeed, float deltaTime) => throw new System.NotImplementedException();
        public static Vector3 Scale(Vector3 a, Vector3 b) => throw new System.NotImplementedException();
        public static Vector3 Project(Vector3 vector, Vector3 onNormal) => throw new System.NotImplementedException();
        public static Vector3 Reflect(Vector3 inDirection, Vector3 inNormal) => throw new System.NotImplementedException();
        public static Vector3 ClampMagnitude(Vector3 vector, float maxLength) => throw new System.NotImplementedException();
        public static Vector3 Min(Vector3 lhs, Vector3 rhs) => throw new System.NotImplementedException();
        public static Vector3 Max(Vector3 lhs, Vector3 rhs) => throw new System.NotImplementedException();
        public static Vector3 operator +(Vector3 a, Vector3 b) => throw new System.NotImplementedException();
        public static Vector3 operator -(Vector3 a, Vector3 b) => throw new System.NotImplementedException();
        public static Vector3 operator -(Vector3 a) => throw new System.NotImplementedException();
        public static Vector3 operator *(Vector3 a, float d) => throw new System.NotImplementedException();
        public static Vector3 operator *(float d, Vector3 a) => throw new System.NotImplementedException();
        public static Vector3 operator /(Vector3 a, float d) => throw new System.NotImplementedException();
        public static bool operator ==(Vector3 lhs, Vector3 rhs) => throw new System.NotImplementedException();
        public static bool operator !=(Vector3 lhs, Vector3 rhs) => throw new System.NotImplementedException();
        public override bool Equals(object other) => throw new System.NotImplementedException();
        public override int GetHashCode() => throw new System.NotImplementedException();
        public override string ToString() => throw new System.NotImplementedException();
        public string ToString(string format) => throw new System.NotImplementedException();
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Vector4 zero => throw new System.NotImplementedException();
        public static Vector4 one => throw new System.NotImplementedException();
        public static implicit operator Vector4(Vector3 v) => throw new System.NotImplementedException();
        public static implicit operator Vector3(Vector4 v) => throw new System.NotImplementedException();
        public static implicit operator Vector4(Vector2 v) => throw new System.NotImplementedException();
        public static implicit operator Vector2(Vector4 v) => throw new System.NotImplementedException();
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => throw new System.NotImplementedException();
        public Vector3 eulerAngles { get => throw new System.NotImplementedException(); set => throw new System.NotImplementedException(); }
        public static Quaternion Euler(float x, float y, float z) => throw new System.NotImplementedException();
        public static Quaternion Euler(Vector3 euler) => throw new System.NotImplementedException();
        public static Quaternion AngleAxis(float angle, Vector3 axis) => throw new System.NotImplementedException();
        public static Quaternion LookRotation(Vector3 forward) => throw new System.NotImplementedException();
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) => throw new System.NotImplementedException();
        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection) => throw new System.NotImplementedException();
        public static Quaternion Lerp(Quaternion from, Quaternion to, float t) => throw new System.NotImplementedException();
        public static Quaternion Slerp(Quaternion from, Quaternion to, float t) => throw new System.NotImplementedException();
        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta) => throw new System.NotImplementedException();
        public static Quaternion Inverse(Quaternion rotation) => throw new System.NotImplementedException();
        public static float Angle(Quaternion a, Quaternion b) => throw new System.NotImplementedException();
        public static Quaternion operator *(Quaternion lhs, Quaternion rhs) => throw new System.NotImplementedException();
        public static Vector3 operator *(Quaternion rotation, Vector3 point) => throw new System.NotImplementedException();
        public static bool operator ==(Quaternion lhs, Quaternion rhs) => throw new System.NotImplementedException();
        public static bool operator !=(Quaternion lhs, Quaternion rhs) => throw new System.NotImplementedException();
        public override bool Equals(object other) => throw new System.NotImplementedException();
        public override int GetHashCode() => throw new System.NotImplementedException();
    }

    public struct Matrix4x4
    {
        public static Matrix4x4 identity => throw new System.NotImplementedException();
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => throw new System.NotImplementedException();
        public Vector3 MultiplyPoint(Vector3 v) => throw new System.NotImplementedException();
        public Vector3 MultiplyPoint3x4(Vector3 v) => throw new System.NotImplementedException();
        public Vector3 MultiplyVector(Vector3 v) => throw new System.NotImplementedException();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; this.a = 1; }
        public float this[int index] { get => throw new System.NotImplementedException(); set => throw new System.NotImplementedException(); }
        public static Color red => throw new System.NotImplementedException();
        public static Color green => throw new System.NotImplementedException();
        public static Color blue => throw new System.NotImplementedException();
        public static Color white => throw new System.NotImplementedException();
        public static Color black => throw new System.NotImplementedException();
        public static Color yellow => throw new System.NotImplementedException();
        public static Color cyan => throw new System.NotImplementedException();
        public static Color magenta => throw new System.NotImplementedException();
        public static Color gray => throw new System.NotImplementedException();
        public static Color grey => throw new System.NotImplementedException();
        public static Color clear => throw new System.NotImplementedException();
        public float grayscale => throw new System.NotImplementedException();
        public static Color Lerp(Color a, Color b, float t) => throw new System.NotImplementedException();
        public static Color operator +(Color a, Color b) => throw new System.NotImplementedException();
        public static Color operator -(Color a, Color b) => throw new System.NotImplementedException();
        public static Color operator *(Color a, Color b) => throw new System.NotImplementedException();
        public static Color operator *(Color a, float b) => throw new System.NotImplementedException();
        public static Color operator *(float b, Color a) => throw new System.NotImplementedException();
        public static Color operator /(Color a, float b) => throw new System.NotImplementedException();
        public static bool operator ==(Color lhs, Color rhs) => throw new System.NotImplementedException();
        public static bool operator !=(Color lhs, Color rhs) => throw new System.NotImplementedException();
        public static implicit operator Vector4(Color c) => throw new System.NotImplementedException();
        public static implicit operator Color(Vector4 v) => throw new System.NotImplementedException();
        public override bool Equals(object other) => throw new System.NotImplementedException();
        public override int GetHashCode() => throw new System.NotImplementedException();
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color32(Color c) => throw new System.NotImplementedException();
        public static implicit operator Color(Color32 c) => throw new System.NotImplementedException();
        public static Color32 Lerp(Color32 a, Color32 b, float t) => throw new System.NotImplementedException();
    }

    public struct Rect
    {
        public Rect(float x, float y, float width, float height) => throw new System.NotImplementedException();
        public Rect(Vector2 position, Vector2 size) => throw new System.NotImplementedException();
        public float x { get; set; }
        public float y { get; set; }
        public float width { get; set; }
        public float height { get; set; }
        public float xMin { get; set; }
        public float xMax { get; set; }
        public float yMin { get; set; }
        public float yMax { get; set; }
        public Vector2 center { get; set; }
        public Vector2 position { get; set; }
        public Vector2 size { get; set; }
        public Vector2 min { get; set; }
        public Vector2 max { get; set; }
        public bool Contains(Vector2 point) => throw new System.NotImplementedException();
        public bool Contains(Vector3 point) => throw new System.NotImplementedException();
        public bool Overlaps(Rect other) => throw new System.NotImplementedException();
        public static Rect MinMaxRect(float xmin, float ymin, float xmax, float ymax) => throw new System.NotImplementedException();
    }

    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size) => throw new System.NotImplementedException();
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
        public Vector3 extents { get; set; }
        public Vector3 min { get; set; }
        public Vector3 max { get; set; }
        public bool Contains(Vector3 point) => throw new System.NotImplementedException();
        public bool Intersects(Bounds bounds) => throw new System.NotImplementedException();
        public void Encapsulate(Vector3 point) => throw new System.NotImplementedException();
        public void Encapsulate(Bounds bounds) => throw new System.NotImplementedException();
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction) => throw new System.NotImplementedException();
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
        public Vector3 GetPoint(float distance) => throw new System.NotImplementedException();
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; }
        public Rigidbody rigidbody { get; }
        public Transform transform { get; }
    }

    public struct RaycastHit2D
    {
        public Vector2 centroid { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public Collider2D collider { get; }
        public Rigidbody2D rigidbody { get; }
        public Transform transform { get; }
        public static implicit operator bool(RaycastHit2D hit) => throw new System.NotImplementedException();
    }

    public struct LayerMask
    {
        public int value { get; set; }
        public static implicit operator int(LayerMask mask) => throw new System.NotImplementedException();
        public static implicit operator LayerMask(int intVal) => throw new System.NotImplementedException();
        public static string LayerToName(int layer) => throw new System.NotImplementedException();
        public static int NameToLayer(string layerName) => throw new System.NotImplementedException();
        public static int GetMask(params string[] layerNames) => throw new System.NotImplementedException();
    }

    public static class Mathf
    {
        public const float PI = 3.14159274F;
        public const float Infinity = float.PositiveInfinity;
        public const float NegativeInfinity = float.NegativeInfinity;
        public const float Deg2Rad = 0.0174532924F;
        public const float Rad2Deg = 57.29578F;
        public static readonly float Epsilon = float.Epsilon;
        public static float Abs(float f) => throw new System.NotImplementedException();
        public static int Abs(int value) => throw new System.NotImplementedException();
        public static float Min(float a, float b) => throw new System.NotImplementedException();
        public static float Min(params float[] values) => throw new System.NotImplementedException();
        public static int Min(int a, int b) => throw new System.NotImplementedException();
        public static int Min(params int[] values) => throw new System.NotImplementedException();
        public static float Max(float a, float b) => throw new System.NotImplementedException();
        public static float Max(params float[] values) => throw new System.NotImplementedException();
        public static int Max(int a, int b) => throw new System.NotImplementedException();
        public static int Max(params int[] values) => throw new System.NotImplementedException();
        public static float Clamp(float value, float min, float max) => throw new System.NotImplementedException();
        public static int Clamp(int value, int min, int max) => throw new System.NotImplementedException();
        public static float Clamp01(float value) => throw new System.NotImplementedException();
        public static float Lerp(float from, float to, float t) => throw new System.NotImplementedException();
        public static float LerpAngle(float a, float b, float t) => throw new System.NotImplementedException();
        public static float InverseLerp(float from, float to, float value) => throw new System.NotImplementedException();
        public static float MoveTowards(float current, float target, float maxDelta) => throw new System.NotImplementedException();
        public static float SmoothStep(float from, float to, float t) => throw new System.NotImplementedException();
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime) => throw new System.NotImplementedException();
        public static float Round(float f) => throw new System.NotImplementedException();
        public static int RoundToInt(float f) => throw new System.NotImplementedException();
        public static float Floor(float f) => throw new System.NotImplementedException();
        public static int FloorToInt(float f) => throw new System.NotImplementedException();
        public static float Ceil(float f) => throw new System.NotImplementedException();
        public static int CeilToInt(float f) => throw new System.NotImplementedException();
        public static float Sqrt(float f) => throw new System.NotImplementedException();
        public static float Pow(float f, float p) => throw new System.NotImplementedException();
        public static float Exp(float power) => throw new System.NotImplementedException();
        public static float Log(float f) => throw new System.NotImplementedException();
        public static float Log(float f, float p) => throw new System.NotImplementedException();
        public static float Log10(float f) => throw new System.NotImplementedException();
        public static float Sin(float f) => throw new System.NotImplementedException();
        public static float Cos(float f) => throw new System.NotImplementedException();
        public static float Tan(float f) => throw new System.NotImplementedException();
        public static float Asin(float f) => throw new System.NotImplementedException();
        public static float Acos(float f) => throw new System.NotImplementedException();
        public static float Atan(float f) => throw new System.NotImplementedException();
        public static float Atan2(float y, float x) => throw new System.NotImplementedException();
        public static float Sign(float f) => throw new System.NotImplementedException();
        public static float Repeat(float t, float length) => throw new System.NotImplementedException();
        public static float PingPong(float t, float length) => throw new System.NotImplementedException();
        public static float DeltaAngle(float current, float target) => throw new System.NotImplementedException();
        public static bool Approximately(float a, float b) => throw new System.NotImplementedException();
        public static bool IsPowerOfTwo(int value) => throw new System.NotImplementedException();
        public static int NextPowerOfTwo(int value) => throw new System.NotImplementedException();
        public static int ClosestPowerOfTwo(int value) => throw new System.NotImplementedException();
    }

    public sealed class Debug
    {
        public static bool isDebugBuild { get; }
        public static void Log(object message) => throw new System.NotImplementedException();
        public static void Log(object message, Object context) => throw new System.NotImplementedException();
        public static void LogWarning(object message) => throw new System.NotImplementedException();
        public static void LogWarning(object message, Object context) => throw new System.NotImplementedException();
        public static void LogError(object message) => throw new System.NotImplementedException();
        public static void LogError(object message, Object context) => throw new System.NotImplementedException();
        public static void LogException(Exception exception) => throw new System.NotImplementedException();
        public static void LogException(Exception exception, Object context) => throw new System.NotImplementedException();
        public static void DrawLine(Vector3 start, Vector3 end) => throw new System.NotImplementedException();
        public static void DrawLine(Vector3 start, Vector3 end, Color color) => throw new System.NotImplementedException();
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) => throw new System.NotImplementedException();
        public static void DrawRay(Vector3 start, Vector3 dir) => throw new System.NotImplementedException();
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) => throw new System.NotImplementedException();
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) => throw new System.NotImplementedException();
        public static void Break() => throw new System.NotImplementedException();
    }

    public sealed class Time
    {
        public static float time { get; }
        public static float deltaTime { get; }
        public static float unscaledDeltaTime { get; }
        public static float smoothDeltaTime { get; }
        public static float fixedDeltaTime { get; set; }
        public static float timeScale { get; set; }
        public static float realtimeSinceStartup { get; }
        public static float timeSinceLevelLoad { get; }
        public static int frameCount { get; }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, XBOX360 = 10, PS3 = 9, Android = 11, LinuxPlayer = 13, FlashPlayer = 15,
        WebGLPlayer = 17, MetroPlayerX86 = 18, WP8Player = 21, BlackBerryPlayer = 22, TizenPlayer = 23
    }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8, Dutch = 9,
        English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17, Icelandic = 19,
        Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27,
        Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35,
        Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42, Hungarian = 18
    }

    public sealed class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static bool isPlaying { get; }
        public static bool isEditor { get; }
        public static bool isMobilePlatform { get; }
        public static bool isLoadingLevel { get; }
        public static RuntimePlatform platform { get; }
        public static string persistentDataPath { get; }
        public static string dataPath { get; }
        public static string streamingAssetsPath { get; }
        public static string temporaryCachePath { get; }
        public static int loadedLevel { get; }
        public static string loadedLevelName { get; }
        public static int levelCount { get; }
        public static NetworkReachability internetReachability { get; }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; }
        public static SystemLanguage systemLanguage { get; }
        public static string bundleIdentifier { get; }
        public static string version { get; }
        public static string unityVersion { get; }
        public static string absoluteURL { get; }
        public static void LoadLevel(int index) => throw new System.NotImplementedException();
        public static void LoadLevel(string name) => throw new System.NotImplementedException();
        public static AsyncOperation LoadLevelAsync(int index) => throw new System.NotImplementedException();
        public static AsyncOperation LoadLevelAsync(string levelName) => throw new System.NotImplementedException();
        public static void LoadLevelAdditive(int index) => throw new System.NotImplementedException();
        public static void LoadLevelAdditive(string name) => throw new System.NotImplementedException();
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) => throw new System.NotImplementedException();
        public static void Quit() => throw new System.NotImplementedException();
        public static void OpenURL(string url) => throw new System.NotImplementedException();
        public static void CaptureScreenshot(string filename) => throw new System.NotImplementedException();
        public static void RegisterLogCallback(LogCallback handler) => throw new System.NotImplementedException();
        public static void RegisterLogCallbackThreaded(LogCallback handler) => throw new System.NotImplementedException();
        public static void ExternalCall(string functionName, params object[] args) => throw new System.NotImplementedException();
    }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public sealed class PlayerPrefs
    {
        public static int GetInt(string key) => throw new System.NotImplementedException();
        public static int GetInt(string key, int defaultValue) => throw new System.NotImplementedException();
        public static void SetInt(string key, int value) => throw new System.NotImplementedException();
        public static float GetFloat(string key) => throw new System.NotImplementedException();
        public static float GetFloat(string key, float defaultValue) => throw new System.NotImplementedException();
        public static void SetFloat(string key, float value) => throw new System.NotImplementedException();
        public static string GetString(string key) => throw new System.NotImplementedException();
        public static string GetString(string key, string defaultValue) => throw new System.NotImplementedException();
        public static void SetString(string key, string value) => throw new System.NotImplementedException();
        public static bool HasKey(string key) => throw new System.NotImplementedException();
        public static void DeleteKey(string key) => throw new System.NotImplementedException();
        public static void DeleteAll() => throw new System.NotImplementedException();
        public static void Save() => throw new System.NotImplementedException();
    }
    public sealed class PlayerPrefsException : Exception { public PlayerPrefsException(string error) : base(error) => throw new System.NotImplementedException(); }

    public sealed class Resources
    {
        public static Object Load(string path) => throw new System.NotImplementedException();
        public static Object Load(string path, Type systemTypeInstance) => throw new System.NotImplementedException();
        public static T Load<T>(string path) where T : Object => throw new System.NotImplementedException();
        public static Object[] LoadAll(string path) => throw new System.NotImplementedException();
        public static Object[] LoadAll(string path, Type systemTypeInstance) => throw new System.NotImplementedException();
        public static T[] LoadAll<T>(string path) where T : Object => throw new System.NotImplementedException();
        public static AsyncOperation UnloadUnusedAssets() => throw new System.NotImplementedException();
        public static void UnloadAsset(Object assetToUnload) => throw new System.NotImplementedException();
        public static Object[] FindObjectsOfTypeAll(Type type) => throw new System.NotImplementedException();
        public static ResourceRequest LoadAsync(string path) => throw new System.NotImplementedException();
    }
    public class ResourceRequest : AsyncOperation { public Object asset { get; } }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279,
        PageUp = 280, PageDown = 281, F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290,
        F10 = 291, F11 = 292, F12 = 293, Menu = 319, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public struct Touch
    {
        public int fingerId { get; }
        public Vector2 position { get; }
        public Vector2 deltaPosition { get; }
        public float deltaTime { get; }
        public int tapCount { get; }
        public TouchPhase phase { get; }
    }

    public sealed class Input
    {
        public static Vector3 mousePosition { get; }
        public static bool anyKey { get; }
        public static bool anyKeyDown { get; }
        public static int touchCount { get; }
        public static Touch[] touches { get; }
        public static bool multiTouchEnabled { get; set; }
        public static Vector3 acceleration { get; }
        public static Touch GetTouch(int index) => throw new System.NotImplementedException();
        public static bool GetMouseButton(int button) => throw new System.NotImplementedException();
        public static bool GetMouseButtonDown(int button) => throw new System.NotImplementedException();
        public static bool GetMouseButtonUp(int button) => throw new System.NotImplementedException();
        public static bool GetKey(KeyCode key) => throw new System.NotImplementedException();
        public static bool GetKey(string name) => throw new System.NotImplementedException();
        public static bool GetKeyDown(KeyCode key) => throw new System.NotImplementedException();
        public static bool GetKeyDown(string name) => throw new System.NotImplementedException();
        public static bool GetKeyUp(KeyCode key) => throw new System.NotImplementedException();
        public static bool GetKeyUp(string name) => throw new System.NotImplementedException();
        public static bool GetButton(string buttonName) => throw new System.NotImplementedException();
        public static bool GetButtonDown(string buttonName) => throw new System.NotImplementedException();
        public static bool GetButtonUp(string buttonName) => throw new System.NotImplementedException();
        public static float GetAxis(string axisName) => throw new System.NotImplementedException();
        public static float GetAxisRaw(string axisName) => throw new System.NotImplementedException();
    }

    public sealed class Screen
    {
        public static int width { get; }
        public static int height { get; }
        public static float dpi { get; }
        public static bool fullScreen { get; set; }
        public static Resolution currentResolution { get; }
        public static Resolution[] resolutions { get; }
        public static ScreenOrientation orientation { get; set; }
        public static int sleepTimeout { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static void SetResolution(int width, int height, bool fullscreen) => throw new System.NotImplementedException();
    }
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
    public sealed class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public sealed class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; }
        public static string deviceName { get; }
        public static string deviceModel { get; }
        public static DeviceType deviceType { get; }
        public static string operatingSystem { get; }
        public static int systemMemorySize { get; }
        public static int processorCount { get; }
        public static string processorType { get; }
        public static string graphicsDeviceName { get; }
        public static int graphicsMemorySize { get; }
    }
    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

    public sealed class Random
    {
        public static int seed { get; set; }
        public static float value { get; }
        public static Vector2 insideUnitCircle { get; }
        public static Vector3 insideUnitSphere { get; }
        public static Vector3 onUnitSphere { get; }
        public static Quaternion rotation { get; }
        public static float Range(float min, float max) => throw new System.NotImplementedException();
        public static int Range(int min, int max) => throw new System.NotImplementedException();
    }

    public sealed class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int IgnoreRaycastLayer = 4;
        public static bool Raycast(Vector3 origin, Vector3 direction) => throw new System.NotImplementedException();
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance) => throw new System.NotImplementedException();
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) => throw new System.NotImplementedException();
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => throw new System.NotImplementedException();
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) => throw new System.NotImplementedException();
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) => throw new System.NotImplementedException();
        public static bool Raycast(Ray ray) => throw new System.NotImplementedException();
        public static bool Raycast(Ray ray, float distance) => throw new System.NotImplementedException();
        public static bool Raycast(Ray ray, float distance, int layerMask) => throw new System.NotImplementedException();
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => throw new System.NotImplementedException();
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) => throw new System.NotImplementedException();
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) => throw new System.NotImplementedException();
        public static RaycastHit[] RaycastAll(Ray ray) => throw new System.NotImplementedException();
        public static RaycastHit[] RaycastAll(Ray ray, float distance) => throw new System.NotImplementedException();
        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layermask) => throw new System.NotImplementedException();
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layermask = -5) => throw new System.NotImplementedException();
        public static Collider[] OverlapSphere(Vector3 position, float radius) => throw new System.NotImplementedException();
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) => throw new System.NotImplementedException();
    }

    public sealed class Physics2D
    {
        public const int DefaultRaycastLayers = -5;
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => throw new System.NotImplementedException();
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => throw new System.NotImplementedException();
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => throw new System.NotImplementedException();
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth) => throw new System.NotImplementedException();
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth) => throw new System.NotImplementedException();
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) => throw new System.NotImplementedException();
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) => throw new System.NotImplementedException();
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask) => throw new System.NotImplementedException();
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth) => throw new System.NotImplementedException();
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth) => throw new System.NotImplementedException();
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end) => throw new System.NotImplementedException();
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) => throw new System.NotImplementedException();
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end) => throw new System.NotImplementedException();
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask) => throw new System.NotImplementedException();
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask, float minDepth) => throw new System.NotImplementedException();
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask, float minDepth, float maxDepth) => throw new System.NotImplementedException();
        public static Collider2D OverlapPoint(Vector2 point) => throw new System.NotImplementedException();
        public static Collider2D OverlapPoint(Vector2 point, int layerMask) => throw new System.NotImplementedException();
        public static Collider2D[] OverlapPointAll(Vector2 point) => throw new System.NotImplementedException();
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask) => throw new System.NotImplementedException();
        public static Collider2D OverlapCircle(Vector2 point, float radius) => throw new System.NotImplementedException();
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => throw new System.NotImplementedException();
        public static RaycastHit2D GetRayIntersection(Ray ray) => throw new System.NotImplementedException();
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance) => throw new System.NotImplementedException();
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance, int layerMask) => throw new System.NotImplementedException();
        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray) => throw new System.NotImplementedException();
        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance) => throw new System.NotImplementedException();
        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance, int layerMask) => throw new System.NotImplementedException();
    }

    public class Collider : Component
    {
        public bool enabled { get; set; }
        public bool isTrigger { get; set; }
        public Bounds bounds { get; }
        public Rigidbody attachedRigidbody { get; }
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) => throw new System.NotImplementedException();
        public Vector3 ClosestPointOnBounds(Vector3 position) => throw new System.NotImplementedException();
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
    }
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; }
    }
    public class MeshCollider : Collider { }
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Bounds bounds { get; }
        public Rigidbody2D attachedRigidbody { get; }
        public bool OverlapPoint(Vector2 point) => throw new System.NotImplementedException();
    }
    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; }
        public Vector2 center { get; set; }
        public Vector2 offset { get; set; }
    }
    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; }
        public Vector2 center { get; set; }
    }
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; }
        public float mass { get; set; }
        public void AddForce(Vector3 force) => throw new System.NotImplementedException();
    }
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public bool isKinematic { get; set; }
        public float gravityScale { get; set; }
        public void AddForce(Vector2 force) => throw new System.NotImplementedException();
    }
    public class Collision
    {
        public GameObject gameObject { get; }
        public Collider collider { get; }
        public Transform transform { get; }
        public Rigidbody rigidbody { get; }
        public Vector3 relativeVelocity { get; }
        public ContactPoint[] contacts { get; }
    }
    public struct ContactPoint
    {
        public Vector3 point { get; }
        public Vector3 normal { get; }
    }
    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Collider2D collider { get; }
        public Transform transform { get; }
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public sealed class Camera : Behaviour
    {
        public static Camera main { get; }
        public static Camera current { get; }
        public static Camera[] allCameras { get; }
        public float orthographicSize { get; set; }
        public bool orthographic { get; set; }
        public float aspect { get; set; }
        public float fieldOfView { get; set; }
        public float depth { get; set; }
        public int cullingMask { get; set; }
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; }
        public Rect rect { get; set; }
        public Rect pixelRect { get; set; }
        public int pixelWidth { get; }
        public int pixelHeight { get; }
        public float nearClipPlane { get; set; }
        public float farClipPlane { get; set; }
        public RenderTexture targetTexture { get; set; }
        public Vector3 ScreenToWorldPoint(Vector3 position) => throw new System.NotImplementedException();
        public Vector3 WorldToScreenPoint(Vector3 position) => throw new System.NotImplementedException();
        public Vector3 ViewportToWorldPoint(Vector3 position) => throw new System.NotImplementedException();
        public Vector3 WorldToViewportPoint(Vector3 position) => throw new System.NotImplementedException();
        public Vector3 ScreenToViewportPoint(Vector3 position) => throw new System.NotImplementedException();
        public Vector3 ViewportToScreenPoint(Vector3 position) => throw new System.NotImplementedException();
        public Ray ScreenPointToRay(Vector3 position) => throw new System.NotImplementedException();
        public Ray ViewportPointToRay(Vector3 position) => throw new System.NotImplementedException();
        public void Render() => throw new System.NotImplementedException();
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; }
        public bool isVisible { get; }
        public Material material { get; set; }
        public Material[] materials { get; set; }
        public Material sharedMaterial { get; set; }
        public Material[] sharedMaterials { get; set; }
        public Bounds bounds { get; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; }
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; }
    }
    public sealed class Sprite : Object
    {
        public Rect rect { get; }
        public Texture2D texture { get; }
        public Bounds bounds { get; }
    }
    public sealed class LineRenderer : Renderer
    {
        public void SetPosition(int index, Vector3 position) => throw new System.NotImplementedException();
        public void SetVertexCount(int count) => throw new System.NotImplementedException();
        public void SetWidth(float start, float end) => throw new System.NotImplementedException();
        public void SetColors(Color start, Color end) => throw new System.NotImplementedException();
    }
    public sealed class TrailRenderer : Renderer { public float time { get; set; } }
    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get; set; }
    }
    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public Vector2[] uv { get; set; }
        public int[] triangles { get; set; }
        public Color[] colors { get; set; }
        public Color32[] colors32 { get; set; }
        public Bounds bounds { get; set; }
        public void Clear() => throw new System.NotImplementedException();
        public void RecalculateBounds() => throw new System.NotImplementedException();
        public void RecalculateNormals() => throw new System.NotImplementedException();
    }

    public class Material : Object
    {
        public Material(Material source) => throw new System.NotImplementedException();
        public Material(Shader shader) => throw new System.NotImplementedException();
        public Material(string contents) => throw new System.NotImplementedException();
        public Color color { get; set; }
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; }
        public Shader shader { get; set; }
        public int renderQueue { get; set; }
        public void SetColor(string propertyName, Color color) => throw new System.NotImplementedException();
        public Color GetColor(string propertyName) => throw new System.NotImplementedException();
        public void SetFloat(string propertyName, float value) => throw new System.NotImplementedException();
        public float GetFloat(string propertyName) => throw new System.NotImplementedException();
        public void SetInt(string propertyName, int value) => throw new System.NotImplementedException();
        public void SetTexture(string propertyName, Texture texture) => throw new System.NotImplementedException();
        public Texture GetTexture(string propertyName) => throw new System.NotImplementedException();
        public void SetVector(string propertyName, Vector4 vector) => throw new System.NotImplementedException();
        public bool HasProperty(string propertyName) => throw new System.NotImplementedException();
        public void CopyPropertiesFromMaterial(Material mat) => throw new System.NotImplementedException();
    }
    public sealed class Shader : Object
    {
        public static Shader Find(string name) => throw new System.NotImplementedException();
        public static int PropertyToID(string name) => throw new System.NotImplementedException();
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14 }
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; }
    }
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) => throw new System.NotImplementedException();
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) => throw new System.NotImplementedException();
        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) => throw new System.NotImplementedException();
        public TextureFormat format { get; }
        public int mipmapCount { get; }
        public static Texture2D whiteTexture { get; }
        public static Texture2D blackTexture { get; }
        public void SetPixel(int x, int y, Color color) => throw new System.NotImplementedException();
        public Color GetPixel(int x, int y) => throw new System.NotImplementedException();
        public Color GetPixelBilinear(float u, float v) => throw new System.NotImplementedException();
        public void SetPixels(Color[] colors) => throw new System.NotImplementedException();
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors) => throw new System.NotImplementedException();
        public Color[] GetPixels() => throw new System.NotImplementedException();
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) => throw new System.NotImplementedException();
        public Color32[] GetPixels32() => throw new System.NotImplementedException();
        public void SetPixels32(Color32[] colors) => throw new System.NotImplementedException();
        public void Apply() => throw new System.NotImplementedException();
        public void Apply(bool updateMipmaps) => throw new System.NotImplementedException();
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) => throw new System.NotImplementedException();
        public void ReadPixels(Rect source, int destX, int destY) => throw new System.NotImplementedException();
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) => throw new System.NotImplementedException();
        public byte[] EncodeToPNG() => throw new System.NotImplementedException();
        public byte[] EncodeToJPG() => throw new System.NotImplementedException();
        public byte[] EncodeToJPG(int quality) => throw new System.NotImplementedException();
        public bool LoadImage(byte[] data) => throw new System.NotImplementedException();
        public bool Resize(int width, int height) => throw new System.NotImplementedException();
        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) => throw new System.NotImplementedException();
    }
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) => throw new System.NotImplementedException();
        public static RenderTexture active { get; set; }
        public bool Create() => throw new System.NotImplementedException();
        public void Release() => throw new System.NotImplementedException();
    }
    public sealed class Font : Object { public Material material { get; set; } }

    public class TextAsset : Object
    {
        public string text { get; }
        public byte[] bytes { get; }
    }
    public sealed class AudioClip : Object
    {
        public float length { get; }
        public int samples { get; }
        public int channels { get; }
        public int frequency { get; }
    }
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; }
        public float pitch { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; }
        public bool playOnAwake { get; set; }
        public float time { get; set; }
        public void Play() => throw new System.NotImplementedException();
        public void Play(ulong delay) => throw new System.NotImplementedException();
        public void Stop() => throw new System.NotImplementedException();
        public void Pause() => throw new System.NotImplementedException();
        public void PlayOneShot(AudioClip clip) => throw new System.NotImplementedException();
        public void PlayOneShot(AudioClip clip, float volumeScale) => throw new System.NotImplementedException();
    }
    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; }
        public static bool pause { get; set; }
    }

    public sealed class Keyframe
    {
        public Keyframe(float time, float value) => throw new System.NotImplementedException();
        public Keyframe(float time, float value, float inTangent, float outTangent) => throw new System.NotImplementedException();
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public sealed class AnimationCurve
    {
        public AnimationCurve() => throw new System.NotImplementedException();
        public AnimationCurve(params Keyframe[] keys) => throw new System.NotImplementedException();
        public Keyframe[] keys { get; set; }
        public int length { get; }
        public Keyframe this[int index] { get => throw new System.NotImplementedException(); }
        public WrapMode preWrapMode { get; set; }
        public WrapMode postWrapMode { get; set; }
        public float Evaluate(float time) => throw new System.NotImplementedException();
        public int AddKey(float time, float value) => throw new System.NotImplementedException();
        public int AddKey(Keyframe key) => throw new System.NotImplementedException();
        public int MoveKey(int index, Keyframe key) => throw new System.NotImplementedException();
        public void RemoveKey(int index) => throw new System.NotImplementedException();
        public void SmoothTangents(int index, float weight) => throw new System.NotImplementedException();
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) => throw new System.NotImplementedException();
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) => throw new System.NotImplementedException();
    }

    public struct AnimatorStateInfo
    {
        public bool IsName(string name) => throw new System.NotImplementedException();
        public bool IsTag(string tag) => throw new System.NotImplementedException();
        public int nameHash { get; }
        public int fullPathHash { get; }
        public int shortNameHash { get; }
        public int tagHash { get; }
        public float normalizedTime { get; }
        public float length { get; }
        public bool loop { get; }
    }
    public class RuntimeAnimatorController : Object { }
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
    public sealed class Animator : Behaviour
    {
        public float speed { get; set; }
        public bool applyRootMotion { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public int layerCount { get; }
        public void Play(string stateName) => throw new System.NotImplementedException();
        public void Play(string stateName, int layer) => throw new System.NotImplementedException();
        public void Play(string stateName, int layer, float normalizedTime) => throw new System.NotImplementedException();
        public void Play(int stateNameHash) => throw new System.NotImplementedException();
        public void Play(int stateNameHash, int layer) => throw new System.NotImplementedException();
        public void Play(int stateNameHash, int layer, float normalizedTime) => throw new System.NotImplementedException();
        public void CrossFade(string stateName, float transitionDuration) => throw new System.NotImplementedException();
        public void CrossFade(string stateName, float transitionDuration, int layer) => throw new System.NotImplementedException();
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) => throw new System.NotImplementedException();
        public void SetTrigger(string name) => throw new System.NotImplementedException();
        public void SetTrigger(int id) => throw new System.NotImplementedException();
        public void ResetTrigger(string name) => throw new System.NotImplementedException();
        public void SetBool(string name, bool value) => throw new System.NotImplementedException();
        public void SetBool(int id, bool value) => throw new System.NotImplementedException();
        public bool GetBool(string name) => throw new System.NotImplementedException();
        public void SetInteger(string name, int value) => throw new System.NotImplementedException();
        public void SetInteger(int id, int value) => throw new System.NotImplementedException();
        public int GetInteger(string name) => throw new System.NotImplementedException();
        public void SetFloat(string name, float value) => throw new System.NotImplementedException();
        public void SetFloat(int id, float value) => throw new System.NotImplementedException();
        public float GetFloat(string name) => throw new System.NotImplementedException();
        public void CrossFade(int stateNameHash, float transitionDuration) => throw new System.NotImplementedException();
        public void CrossFade(int stateNameHash, float transitionDuration, int layer) => throw new System.NotImplementedException();
        public void CrossFade(int stateNameHash, float transitionDuration, int layer, float normalizedTime) => throw new System.NotImplementedException();
        public void SetLayerWeight(int layerIndex, float weight) => throw new System.NotImplementedException();
        public float GetLayerWeight(int layerIndex) => throw new System.NotImplementedException();
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => throw new System.NotImplementedException();
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => throw new System.NotImplementedException();
        public bool IsInTransition(int layerIndex) => throw new System.NotImplementedException();
        public static int StringToHash(string name) => throw new System.NotImplementedException();
    }
    public sealed class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip { get; set; }
        public bool isPlaying { get; }
        public bool playAutomatically { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationState this[string name] { get => throw new System.NotImplementedException(); }
        public bool Play() => throw new System.NotImplementedException();
        public bool Play(string animation) => throw new System.NotImplementedException();
        public void Stop() => throw new System.NotImplementedException();
        public void Stop(string name) => throw new System.NotImplementedException();
        public void CrossFade(string animation) => throw new System.NotImplementedException();
        public bool IsPlaying(string name) => throw new System.NotImplementedException();
        public void Sample() => throw new System.NotImplementedException();
        public IEnumerator GetEnumerator() => throw new System.NotImplementedException();
    }
    public sealed class AnimationState
    {
        public float time { get; set; }
        public float speed { get; set; }
        public float length { get; }
        public float normalizedTime { get; set; }
        public string name { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationClip clip { get; }
    }
    public sealed class AnimationClip : Object
    {
        public float length { get; }
        public float frameRate { get; set; }
        public WrapMode wrapMode { get; set; }
    }
    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
        public float time { get; set; }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; }
        public bool isStopped { get; }
        public bool isPaused { get; }
        public float duration { get; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; }
        public float playbackSpeed { get; set; }
        public float startDelay { get; set; }
        public float startLifetime { get; set; }
        public float startSpeed { get; set; }
        public float startSize { get; set; }
        public Color startColor { get; set; }
        public float startRotation { get; set; }
        public float emissionRate { get; set; }
        public bool enableEmission { get; set; }
        public int particleCount { get; }
        public int maxParticles { get; set; }
        public float time { get; set; }
        public void Play() => throw new System.NotImplementedException();
        public void Play(bool withChildren) => throw new System.NotImplementedException();
        public void Stop() => throw new System.NotImplementedException();
        public void Stop(bool withChildren) => throw new System.NotImplementedException();
        public void Pause() => throw new System.NotImplementedException();
        public void Pause(bool withChildren) => throw new System.NotImplementedException();
        public void Clear() => throw new System.NotImplementedException();
        public void Clear(bool withChildren) => throw new System.NotImplementedException();
        public void Simulate(float t) => throw new System.NotImplementedException();
        public void Emit(int count) => throw new System.NotImplementedException();
        public bool IsAlive() => throw new System.NotImplementedException();
        public bool IsAlive(bool withChildren) => throw new System.NotImplementedException();
    }

    public sealed class WWW : IDisposable
    {
        public WWW(string url) => throw new System.NotImplementedException();
        public WWW(string url, WWWForm form) => throw new System.NotImplementedException();
        public WWW(string url, byte[] postData) => throw new System.NotImplementedException();
        public WWW(string url, byte[] postData, Hashtable headers) => throw new System.NotImplementedException();
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) => throw new System.NotImplementedException();
        public string text { get; }
        public byte[] bytes { get; }
        public string error { get; }
        public bool isDone { get; }
        public float progress { get; }
        public float uploadProgress { get; }
        public string url { get; }
        public Texture2D texture { get; }
        public AudioClip audioClip { get; }
        public Dictionary<string, string> responseHeaders { get; }
        public void LoadImageIntoTexture(Texture2D tex) => throw new System.NotImplementedException();
        public void Dispose() => throw new System.NotImplementedException();
        public static string EscapeURL(string s) => throw new System.NotImplementedException();
        public static string UnEscapeURL(string s) => throw new System.NotImplementedException();
    }
    public sealed class WWWForm
    {
        public WWWForm() => throw new System.NotImplementedException();
        public void AddField(string fieldName, string value) => throw new System.NotImplementedException();
        public void AddField(string fieldName, int i) => throw new System.NotImplementedException();
        public void AddBinaryData(string fieldName, byte[] contents) => throw new System.NotImplementedException();
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType = null) => throw new System.NotImplementedException();
        public byte[] data { get; }
        public Hashtable headers { get; }
    }

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) => throw new System.NotImplementedException();
        public void Call(string methodName, params object[] args) => throw new System.NotImplementedException();
        public ReturnType Call<ReturnType>(string methodName, params object[] args) => throw new System.NotImplementedException();
        public void CallStatic(string methodName, params object[] args) => throw new System.NotImplementedException();
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => throw new System.NotImplementedException();
        public FieldType Get<FieldType>(string fieldName) => throw new System.NotImplementedException();
        public void Set<FieldType>(string fieldName, FieldType val) => throw new System.NotImplementedException();
        public FieldType GetStatic<FieldType>(string fieldName) => throw new System.NotImplementedException();
        public void SetStatic<FieldType>(string fieldName, FieldType val) => throw new System.NotImplementedException();
        public IntPtr GetRawObject() => throw new System.NotImplementedException();
        public IntPtr GetRawClass() => throw new System.NotImplementedException();
        public void Dispose() => throw new System.NotImplementedException();
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) => throw new System.NotImplementedException();
    }
    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) => throw new System.NotImplementedException();
    }

    public sealed class Handheld
    {
        public static void Vibrate() => throw new System.NotImplementedException();
        public static void PlayFullScreenMovie(string path) => throw new System.NotImplementedException();
    }

    // ---- GUI (immediate mode) ----
    public class GUIContent
    {
        public GUIContent() => throw new System.NotImplementedException();
        public GUIContent(string text) => throw new System.NotImplementedException();
        public string text { get; set; }
    }
    public sealed class GUIStyle
    {
        public GUIStyle() => throw new System.NotImplementedException();
        public GUIStyle(GUIStyle other) => throw new System.NotImplementedException();
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public GUIStyleState normal { get; set; }
    }
    public sealed class GUIStyleState
    {
        public Color textColor { get; set; }
        public Texture2D background { get; set; }
    }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public sealed class GUISkin : Object
    {
        public GUIStyle label { get; set; }
        public GUIStyle button { get; set; }
        public GUIStyle box { get; set; }
        public GUIStyle textField { get; set; }
    }
    public class GUI
    {
        public static Color color { get; set; }
        public static Color contentColor { get; set; }
        public static Color backgroundColor { get; set; }
        public static bool enabled { get; set; }
        public static int depth { get; set; }
        public static GUISkin skin { get; set; }
        public static Matrix4x4 matrix { get; set; }
        public static void Label(Rect position, string text) => throw new System.NotImplementedException();
        public static void Label(Rect position, string text, GUIStyle style) => throw new System.NotImplementedException();
        public static void Label(Rect position, Texture image) => throw new System.NotImplementedException();
        public static void Label(Rect position, GUIContent content) => throw new System.NotImplementedException();
        public static bool Button(Rect position, string text) => throw new System.NotImplementedException();
        public static bool Button(Rect position, string text, GUIStyle style) => throw new System.NotImplementedException();
        public static bool Button(Rect position, Texture image) => throw new System.NotImplementedException();
        public static void Box(Rect position, string text) => throw new System.NotImplementedException();
        public static string TextField(Rect position, string text) => throw new System.NotImplementedException();
        public static void DrawTexture(Rect position, Texture image) => throw new System.NotImplementedException();
        public static bool Toggle(Rect position, bool value, string text) => throw new System.NotImplementedException();
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) => throw new System.NotImplementedException();
    }
    public class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) => throw new System.NotImplementedException();
        public static bool Button(string text, params GUILayoutOption[] options) => throw new System.NotImplementedException();
        public static void BeginHorizontal(params GUILayoutOption[] options) => throw new System.NotImplementedException();
        public static void EndHorizontal() => throw new System.NotImplementedException();
        public static void BeginVertical(params GUILayoutOption[] options) => throw new System.NotImplementedException();
        public static void EndVertical() => throw new System.NotImplementedException();
        public static GUILayoutOption Width(float width) => throw new System.NotImplementedException();
        public static GUILayoutOption Height(float height) => throw new System.NotImplementedException();
    }
    public sealed class GUILayoutOption { }
    public sealed class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) => throw new System.NotImplementedException();
        public static void DrawSphere(Vector3 center, float radius) => throw new System.NotImplementedException();
        public static void DrawWireSphere(Vector3 center, float radius) => throw new System.NotImplementedException();
        public static void DrawCube(Vector3 center, Vector3 size) => throw new System.NotImplementedException();
        public static void DrawWireCube(Vector3 center, Vector3 size) => throw new System.NotImplementedException();
        public static void DrawIcon(Vector3 center, string name) => throw new System.NotImplementedException();
    }

    // ---- attributes ----
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) => throw new System.NotImplementedException();
        public RequireComponent(Type requiredComponent, Type requiredComponent2) => throw new System.NotImplementedException();
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) => throw new System.NotImplementedException();
    }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) => throw new System.NotImplementedException(); }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) => throw new System.NotImplementedException(); }
    public abstract class PropertyAttribute : Attribute { }
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) => throw new System.NotImplementedException(); }
    public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) => throw new System.NotImplementedException(); }
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) => throw new System.NotImplementedException(); }
    public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute() => throw new System.NotImplementedException(); public SpaceAttribute(float height) => throw new System.NotImplementedException(); }
    public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute() => throw new System.NotImplementedException(); }
    public sealed class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() => throw new System.NotImplementedException(); }
}

