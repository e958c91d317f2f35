/*
 * Spawns NumberOfNPC yellow "@" labels at the world origin in Start, one new GameObject each,
 * using TextMeshPro when SpawnType is 0 and the legacy TextMesh otherwise.
 */
using UnityEngine;
using UnityEngine.UI;


namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {

        public int SpawnType = 0;
        public int NumberOfNPC = 12;
        /// <summary>
        /// Only the TextMesh path reads this, and there it must be assigned, or reading its
        /// material throws.
        /// </summary>
        public Font TheFont;


        void Awake()
        {
        }


        // Use this for initialization
        void Start()
        {

            // Every object is placed at Vector3.zero, so they all overlap in one spot; a count of
            // zero or less spawns nothing.
            for (int i = 0; i < NumberOfNPC; i++)
            {
                if (SpawnType == 0)
                {
                    // Create new Text GameObject.
                    GameObject go = new GameObject();
                    go.transform.position = Vector3.zero;

                    // Add TextMeshPro component.
                    TextMeshPro textMeshPro = go.AddComponent<TextMeshPro>();
                    textMeshPro.alignment = TextAlignmentOptions.Center;
                    textMeshPro.fontSize = 96;

                    textMeshPro.text = @"@";
                    textMeshPro.color = new Color32(255, 255, 0, 255);
                }
                else
                {

                    // Create new Text GameObject.
                    GameObject go = new GameObject();
                    go.transform.position = Vector3.zero;

                    TextMesh textMesh = go.AddComponent<TextMesh>();
                    // The renderer's material is set to the font's own material so the mesh
                    // renders with the same font assigned on the next line.
                    textMesh.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    textMesh.font = TheFont;
                    textMesh.anchor = TextAnchor.MiddleCenter;
                    textMesh.fontSize = 96;
                    textMesh.color = new Color32(255, 255, 0, 255);

                    textMesh.text = @"@";
                }
            }
        }

    }
}
