// Stand-in for TextMesh Pro (TMPro): text components hold their text; no mesh is built, so textInfo stays empty.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
    public abstract class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        string m_text = "";

        public virtual string text
        {
            get => m_text;
            set { m_text = value; TMPro_EventManager.TEXT_CHANGED_EVENT.Call(this); }
        }

        public TMP_TextInfo textInfo { get; } = new TMP_TextInfo();
        /// <summary>
        /// Does nothing, so textInfo keeps zero characters and lines, whereas TextMesh Pro builds
        /// the mesh and fills textInfo here.
        /// </summary>
        public void ForceMeshUpdate() { }
        public void UpdateGeometry(Mesh mesh, int index) { }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_TextInfo
    {
        public int characterCount;
        public int lineCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_LineInfo[] lineInfo = new TMP_LineInfo[0];
        public TMP_MeshInfo[] meshInfo = new TMP_MeshInfo[0];
    }

    public struct TMP_CharacterInfo
    {
        public Vector3 bottomLeft, topRight;
        public bool isVisible;
        public int materialReferenceIndex, vertexIndex;
    }

    public struct TMP_LineInfo
    {
        public int firstCharacterIndex, lastCharacterIndex;
    }

    public struct TMP_MeshInfo
    {
        public Mesh mesh;
        public Vector3[] vertices;
    }

    public static class TMPro_EventManager
    {
        public static readonly FastAction<UnityEngine.Object> TEXT_CHANGED_EVENT = new FastAction<UnityEngine.Object>();
    }

    public class FastAction<A>
    {
        readonly List<Action<A>> actions = new List<Action<A>>();
        public void Add(Action<A> action) => actions.Add(action);
        public void Remove(Action<A> action) => actions.Remove(action);
        public void Call(A a) { foreach (var action in actions.ToArray()) action(a); }
    }
}
