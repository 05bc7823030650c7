// Stand-in for UnityEngine.Renderer (the Unity engine can't be had here): draws nothing, keeps enabled and
// the material slots. Reading material(s) first gives this renderer its own copies of shared materials
// (named "... (Instance)"; a copied renderer shares them until it reads them); sharedMaterial(s) read and
// write the slots as they are. bounds is the mesh's
// box in world space.
namespace UnityEngine
{
	public class Renderer : Component
	{
		bool _enabled = true;
		Material[] _slots = new Material[0];

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (gameObject != null && gameObject.activeInHierarchy)
					gameObject.SendMessage(value ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
			}
		}

		/// No cameras draw here: an enabled renderer on an active object counts as seen.
		public bool isVisible { get { return _enabled && gameObject != null && gameObject.activeInHierarchy; } }

		public Material sharedMaterial
		{
			get { return _slots.Length > 0 ? _slots[0] : null; }
			set
			{
				if (_slots.Length == 0) _slots = new Material[1];
				_slots[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])_slots.Clone(); }
			set { _slots = value != null ? (Material[])value.Clone() : new Material[0]; }
		}

		public Material material
		{
			get { return _slots.Length > 0 ? Own(0) : null; }
			set { sharedMaterial = value; if (value != null) value.m_Owner = this; }
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < _slots.Length; i++) Own(i);
				return (Material[])_slots.Clone();
			}
			set
			{
				_slots = value != null ? (Material[])value.Clone() : new Material[0];
				foreach (Material m in _slots) if (m != null) m.m_Owner = this;
			}
		}

		Material Own(int i)
		{
			Material m = _slots[i];
			if (m == null || m.m_Owner == this) return m;
			Material copy = new Material(m);
			copy.name = m.name + " (Instance)";
			_slots[i] = copy;
			copy.m_Owner = this;
			return copy;
		}

		/// The local box of what this renderer draws (its mesh's bounds).
		internal virtual Bounds LocalBounds(out bool hasMesh)
		{
			MeshFilter filter = GetComponent<MeshFilter>();
			hasMesh = filter != null && filter.sharedMesh != null;
			return hasMesh ? filter.sharedMesh.bounds : new Bounds();
		}

		public Bounds bounds
		{
			get
			{
				bool hasMesh;
				Bounds local = LocalBounds(out hasMesh);
				if (!hasMesh) return new Bounds(transform.position, Vector3.zero);
				Vector3 min = local.min, max = local.max;
				Bounds world = new Bounds(transform.TransformPoint(min), Vector3.zero);
				for (int i = 1; i < 8; i++)
				{
					Vector3 corner = new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z);
					world.Encapsulate(transform.TransformPoint(corner));
				}
				return world;
			}
		}
	}
}
