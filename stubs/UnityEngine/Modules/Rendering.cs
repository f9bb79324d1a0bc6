// Stand-in for UnityEngine renderers, materials, meshes, textures and sprites (Unity engine): blank placeholders that keep what is set on them.

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;

        private Material[] materialArray = { new Material() };
        // Like Unity, reading material(s) first gives this renderer its own copies of the assigned materials.
        [System.NonSerialized]
        private bool ownMaterials;

        // Seen when enabled, active and its position lies below the main camera and within the screen.
        public bool isVisible
        {
            get
            {
                Camera camera = Camera.main;
                if (!enabled || !gameObject.activeInHierarchy || camera == null)
                {
                    return false;
                }
                Vector3 point = camera.WorldToScreenPoint(transform.position);
                return point.z > 0f && point.x >= 0f && point.x <= Screen.width && point.y >= 0f && point.y <= Screen.height;
            }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])materialArray.Clone();
            set
            {
                materialArray = (Material[])value.Clone();
                ownMaterials = false;
            }
        }

        public Material[] materials
        {
            get
            {
                if (!ownMaterials)
                {
                    for (int i = 0; i < materialArray.Length; i++)
                    {
                        materialArray[i] = materialArray[i] != null ? new Material(materialArray[i]) : null;
                    }
                    ownMaterials = true;
                }
                return (Material[])materialArray.Clone();
            }
            set
            {
                materialArray = (Material[])value.Clone();
                ownMaterials = true;
            }
        }

        public Material material
        {
            get
            {
                Material[] own = materials;
                return own.Length > 0 ? own[0] : null;
            }
            set
            {
                Material[] own = materials;
                if (own.Length == 0)
                {
                    own = new Material[1];
                }
                own[0] = value;
                materials = own;
            }
        }

        // Nothing is drawn, so the property values change nothing.
        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get => positions.Length;
            set => System.Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material()
        {
            name = "Material";
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }

        // Nothing is drawn, so the shader values change nothing.
        public void SetColor(string name, Color value)
        {
        }

        public void SetFloat(string name, float value)
        {
        }

        public void SetInt(string name, int value)
        {
        }

        internal override Object CloneObject() => new Material(this);
    }

    public class MaterialPropertyBlock
    {
        public void SetInt(string name, int value)
        {
        }
    }

    public class Mesh : Object
    {
        private Vector3[] vertexArray = new Vector3[0];

        public Mesh()
        {
            name = "Mesh";
        }

        // Setting non-empty vertices recalculates the bounds.
        public Bounds bounds { get; set; }

        public Vector3[] vertices
        {
            get => (Vector3[])vertexArray.Clone();
            set
            {
                vertexArray = (Vector3[])value.Clone();
                if (vertexArray.Length > 0)
                {
                    Vector3 min = vertexArray[0];
                    Vector3 max = vertexArray[0];
                    foreach (Vector3 v in vertexArray)
                    {
                        min = new Vector3(System.Math.Min(min.x, v.x), System.Math.Min(min.y, v.y), System.Math.Min(min.z, v.z));
                        max = new Vector3(System.Math.Max(max.x, v.x), System.Math.Max(max.y, v.y), System.Math.Max(max.z, v.z));
                    }
                    bounds = new Bounds((min + max) * 0.5f, max - min);
                }
            }
        }

        public void MarkDynamic()
        {
        }
    }

    public class MeshFilter : Component
    {
        private Mesh meshValue;
        // Like Unity, reading mesh first gives this filter its own copy of the assigned mesh.
        [System.NonSerialized]
        private bool ownMesh;

        public Mesh sharedMesh
        {
            get => meshValue;
            set
            {
                meshValue = value;
                ownMesh = false;
            }
        }

        public Mesh mesh
        {
            get
            {
                if (!ownMesh)
                {
                    meshValue = meshValue != null ? (Mesh)meshValue.CloneObject() : new Mesh();
                    ownMesh = true;
                }
                return meshValue;
            }
            set
            {
                meshValue = value;
                ownMesh = true;
            }
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) : this(width, height)
        {
        }

        // Pixels are not kept: nothing reads them.
        public void LoadRawTextureData(byte[] data)
        {
        }

        public void Apply()
        {
        }
    }

    public enum TextureFormat
    {
        RGBA32 = 4
    }

    public class Sprite : Object
    {
        public Sprite()
        {
            name = "Sprite";
        }

        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture };
        }
    }

    public enum SpriteAlignment
    {
        Center = 0,
        TopLeft = 1,
        TopCenter = 2,
        TopRight = 3,
        LeftCenter = 4,
        RightCenter = 5,
        BottomLeft = 6,
        BottomCenter = 7,
        BottomRight = 8,
        Custom = 9
    }

    // Only named by `using static UnityEngine.GraphicsBuffer;`.
    public class GraphicsBuffer
    {
    }
}
