using UnityEngine;

// Keeps the skidmarks that the wheels leave: a ring of the last maxMarks mark sections, each a strip across the ground
// (its left and right edge, width wide, square to the way from the section it continues) with its alpha. AddSkidmark
// returns the new section's index, which the wheel passes back as lastIndex to continue the mark (-1 starts a new one).
// The stand-in draws nothing, so no mesh is built from the sections.
public class SkidmarkController : MonoBehaviour {
	
	private class MarkSection {
		public Vector3 position;
		public Vector3 normal;
		public Vector3 left;
		public Vector3 right;
		public float alpha;
		public int lastIndex = -1;
	}
	
	public int maxMarks = 1024;
	public float groundOffset = 0.02f;
	
	private MarkSection[] m_marks;
	private int m_count;
	
	void Awake () {
		m_marks = new MarkSection[maxMarks];
	}
	
	public int AddSkidmark (Vector3 position, Vector3 normal, float width, float alpha, int lastIndex) {
		if (alpha <= 0f) {
			return -1;
		}
		if (null == m_marks) {
			m_marks = new MarkSection[maxMarks];
		}
		
		MarkSection mark = new MarkSection ();
		mark.position = position + normal * groundOffset;
		mark.normal = normal;
		mark.alpha = Mathf.Clamp01 (alpha);
		mark.lastIndex = (lastIndex >= 0 && lastIndex < m_count && m_count - lastIndex <= m_marks.Length) ? lastIndex : -1;
		mark.left = mark.right = mark.position;
		
		if (mark.lastIndex != -1) {
			MarkSection last = m_marks[mark.lastIndex % m_marks.Length];
			Vector3 across = Vector3.Cross (mark.position - last.position, normal).normalized * width * 0.5f;
			mark.left = mark.position + across;
			mark.right = mark.position - across;
			if (last.lastIndex == -1) {
				last.left = last.position + across;
				last.right = last.position - across;
			}
		}
		
		m_marks[m_count % m_marks.Length] = mark;
		m_count++;
		return m_count - 1;
	}
}
