// Stand-in for the community script JPGEncoder: hands on to ImageSharp's JPEG encoder.
using UnityEngine;

public class JPGEncoder
{
	readonly byte[] bytes;
	public bool isDone { get { return true; } }
	public JPGEncoder(Texture2D texture, float quality) { bytes = texture.EncodeToJPG((int)quality); }
	public byte[] GetBytes() { return bytes; }
}
