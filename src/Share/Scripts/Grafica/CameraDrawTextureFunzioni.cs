using UnityEngine;

/// <summary>
/// Evento emesso da CameraDrawTexture quando ha creato le sue render texture.
/// </summary>
public delegate void EventoRenderTexture(CameraDrawTexture cameraDrawTexture);

public partial class CameraDrawTexture
{
	/// <summary>
	/// Copia quello che la camera ha disegnato (la render texture di output) nella texture di controllo, dal basso a sinistra.
	/// </summary>
	void CopiaTextureInTextureControllo(Texture2D texture)
	{
		RenderTexture precedente = RenderTexture.active;
		RenderTexture.active = renderTextureOutput;
		texture.ReadPixels(new Rect(0, 0, texture.width, texture.height), 0, 0);
		texture.Apply();
		RenderTexture.active = precedente;
	}
}
