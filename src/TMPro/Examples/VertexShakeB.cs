/*
 * Makes each line of a TMP text jitter. Start launches a coroutine that, every 0.1 seconds, scales
 * each visible character by a random factor about its own center and then tilts each whole line by
 * a small random angle about the line's center. It writes the result to the text's meshes.
 * OnEnable and OnDisable hook TMP's text-changed event, whose handler raises a flag so the
 * coroutine resizes its vertex buffers before the next pass.
 */
using UnityEngine;

namespace TMPro.Examples
{
    public class VertexShakeB : MonoBehaviour
    {

        private TMP_Text m_TextComponent;
        /// <summary>
        /// Set by the text-changed handler and cleared by the coroutine once its buffers match the
        /// current mesh sizes.
        /// </summary>
        private bool hasTextChanged;
        public float AngleMultiplier = 1.0f;
        public float SpeedMultiplier = 1.0f;
        public float CurveScale = 1.0f;

        /// <summary>
        /// Awake runs before Start, so the component is cached before the coroutine first reads it.
        /// </summary>
        void Awake()
        {
            m_TextComponent = gameObject.GetComponent<TMP_Text>();
        }

        /// <summary>
        /// Subscribing here and removing in OnDisable keeps the handler from running while the
        /// object is disabled.
        /// </summary>
        void OnEnable()
        {
            TMPro_EventManager.TEXT_CHANGED_EVENT.Add(ON_TEXT_CHANGED);
        }

        void OnDisable()
        {
            TMPro_EventManager.TEXT_CHANGED_EVENT.Remove(ON_TEXT_CHANGED);
        }

        void Start()
        {
            StartCoroutine(AnimateVertexColors());
        }

        void ON_TEXT_CHANGED(Object obj)
        {
            // The parameter is replaced by this object's own component, so the check only tests
            // that the component exists and any raised text change sets the flag.
            obj = m_TextComponent;
            if (obj)
            {
                hasTextChanged = true;
            }

        }

        System.Collections.IEnumerator AnimateVertexColors()
        {
            // Forces TMP to lay out the text now so textInfo holds character, line and mesh data
            // before the loop reads it.
            m_TextComponent.ForceMeshUpdate();
            TMP_TextInfo textInfo = m_TextComponent.textInfo;
            // Starts empty and the flag starts true, so the first pass always allocates buffers.
            Vector3[][] copyOfVertices = new Vector3[0][];

            hasTextChanged = true;


            while (true)
            {
                if (hasTextChanged)
                {
                    // The outer array only grows; a shorter sub-mesh count reuses the existing
                    // array.
                    if (copyOfVertices.Length < textInfo.meshInfo.Length)
                    {
                        copyOfVertices = new Vector3[textInfo.meshInfo.Length][];
                    }

                    for (int i = 0; i < textInfo.meshInfo.Length; i++)
                    {
                        // Each inner buffer is rebuilt to match its sub-mesh's current vertex
                        // count.
                        int length = textInfo.meshInfo[i].vertices.Length;

                        copyOfVertices[i] = new Vector3[length];
                    }

                    hasTextChanged = false;
                }

                int characterCount = textInfo.characterCount;

                // With no characters there is nothing to move, so it polls again every 0.25
                // seconds.
                if (characterCount == 0)
                {
                    yield return new WaitForSeconds(0.25f);
                    continue;
                }

                int lineCount = textInfo.lineCount;

                for (int i = 0; i < lineCount; i++)
                {
                    int firstCharacterOfLine = textInfo.lineInfo[i].firstCharacterIndex;
                    int lastCharacterOfLine = textInfo.lineInfo[i].lastCharacterIndex;

                    // The midpoint between the first character's bottom-left and the last
                    // character's top-right is the pivot for tilting the line.
                    Vector3 centerOfLine = (textInfo.characterInfo[firstCharacterOfLine].bottomLeft + textInfo.characterInfo[lastCharacterOfLine].topRight) / 2;
                    // One angle per line per pass, in degrees about z, is shared by every
                    // character on that line, so the line tilts as a unit.
                    Quaternion rotationOfLine = Quaternion.Euler(0f, 0f, Random.Range(-0.25f, 0.25f));
                    // Now draw only the characters that are contained in this line of the text object.

                    for (int j = firstCharacterOfLine; j <= lastCharacterOfLine; j++)
                    {
                        if (!textInfo.characterInfo[j].isVisible)
                        {
                            continue;
                        }



                        int meshIndex = textInfo.characterInfo[j].materialReferenceIndex;
                        int vertexIndex = textInfo.characterInfo[j].vertexIndex;

                        Vector3[] vertices = textInfo.meshInfo[meshIndex].vertices;
                        // Vertex 0 is the quad's bottom-left and vertex 2 its top-right, so
                        // corners (0,0) and (10,20) give a center of (5,10).
                        Vector3 characterCenter = (vertices[vertexIndex + 0] + vertices[vertexIndex + 2]) / 2;
                        // Shifting to the character's center makes the scale below grow or shrink
                        // the glyph in place instead of pushing it away from the origin.
                        copyOfVertices[meshIndex][vertexIndex + 0] = vertices[vertexIndex + 0] - characterCenter;
                        copyOfVertices[meshIndex][vertexIndex + 1] = vertices[vertexIndex + 1] - characterCenter;
                        copyOfVertices[meshIndex][vertexIndex + 2] = vertices[vertexIndex + 2] - characterCenter;
                        copyOfVertices[meshIndex][vertexIndex + 3] = vertices[vertexIndex + 3] - characterCenter;

                        // Each character gets its own factor each pass: 1.05 on a 10-unit glyph
                        // makes it 10.5 units.
                        float randomScale = Random.Range(0.95f, 1.05f);
                        Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one * randomScale);

                        copyOfVertices[meshIndex][vertexIndex + 0] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 0]);
                        copyOfVertices[meshIndex][vertexIndex + 1] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 1]);
                        copyOfVertices[meshIndex][vertexIndex + 2] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 2]);
                        copyOfVertices[meshIndex][vertexIndex + 3] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 3]);

                        copyOfVertices[meshIndex][vertexIndex + 0] += characterCenter;
                        copyOfVertices[meshIndex][vertexIndex + 1] += characterCenter;
                        copyOfVertices[meshIndex][vertexIndex + 2] += characterCenter;
                        copyOfVertices[meshIndex][vertexIndex + 3] += characterCenter;


                        // Same pattern with the line center as pivot: shift, rotate, shift back.
                        copyOfVertices[meshIndex][vertexIndex + 0] -= centerOfLine;
                        copyOfVertices[meshIndex][vertexIndex + 1] -= centerOfLine;
                        copyOfVertices[meshIndex][vertexIndex + 2] -= centerOfLine;
                        copyOfVertices[meshIndex][vertexIndex + 3] -= centerOfLine;

                        matrix = Matrix4x4.TRS(Vector3.zero, rotationOfLine, Vector3.one);

                        copyOfVertices[meshIndex][vertexIndex + 0] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 0]);
                        copyOfVertices[meshIndex][vertexIndex + 1] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 1]);
                        copyOfVertices[meshIndex][vertexIndex + 2] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 2]);
                        copyOfVertices[meshIndex][vertexIndex + 3] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 3]);


                        copyOfVertices[meshIndex][vertexIndex + 0] += centerOfLine;
                        copyOfVertices[meshIndex][vertexIndex + 1] += centerOfLine;
                        copyOfVertices[meshIndex][vertexIndex + 2] += centerOfLine;
                        copyOfVertices[meshIndex][vertexIndex + 3] += centerOfLine;
                    }
                }

                // This code never writes the meshInfo vertices, so every pass starts again from
                // the laid-out positions and the offsets do not build up.
                for (int i = 0; i < textInfo.meshInfo.Length; i++)
                {
                    textInfo.meshInfo[i].mesh.vertices = copyOfVertices[i];
                    m_TextComponent.UpdateGeometry(textInfo.meshInfo[i].mesh, i);
                }

                // About ten updates per second.
                yield return new WaitForSeconds(0.1f);

            }
        }
    }
}
