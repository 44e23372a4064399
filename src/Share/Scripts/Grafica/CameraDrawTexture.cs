/*
 * Gives a camera its own RenderTexture plus a matching CustomRenderTexture that becomes a
 * material's main texture, and measures colours of the rendered image on the CPU. Inizializza
 * builds both textures, optionally rescaling a quad to the width/height ratio first, and raises
 * eventoInizializzato; Start calls it when onStart is set, and Update calls it again after Resetta
 * clears inizializzato. The analysis methods share one readback Texture2D of
 * risoluzioneControlliPercentuale size, filled by CopiaTextureInTextureControllo and then scanned
 * pixel by pixel. OnDestroy releases the GPU textures.
 */
using UnityEngine;
using UnityEngine.Rendering;

public partial class CameraDrawTexture : MonoBehaviour {
    [Header("INIZIALIZZAZIONE")]
    [Header("Disegna su quad")]
	public Material materialeSuCuiDisegnare;
	public Camera telecameraCheDisegna;
	[Header("Quad carica immediatamente")]
	public bool onStart;

	[Tooltip("Rivacea render texture senza eseguire nulla in inspector")]
	public bool creaAtRuntime;

    [Tooltip("Qualora un device non supportasse texture 32x32, il batch massimo deve essere impostato a 16x16, ecc")]
    public bool limitaDimensioneMassimaPerDevice;
    [EnableIf("creaAtRuntime")]
    public int width;
	[EnableIf("creaAtRuntime")]
	public int height;
	[EnableIf("creaAtRuntime")]
	public RenderTextureFormat formatoRenderTexture;
	[EnableIf("creaAtRuntime")]
    public FilterMode modalitaFiltro;
	[EnableIf("creaAtRuntime")]
	public bool doubleBufferedOutput;
	public UnityEngine.Experimental.Rendering.GraphicsFormat formatoColore;
    [Tooltip("Qualora il width o height venisse modificato runtime, vuoi che automaticamente venga allungata la scala del quad per adeguare il rapport? DA ANIMARE UN CELLIPDDIO NO?")]
    public FilterMode modalitaFiltroOutput;
	
	[Tooltip("ToDo: risoluzione su cui testerai colori")]
	public Vector2Int risoluzioneControlliPercentuale;
	[Header("Si assicura che la relazione scala quad sia corretta")]
	[Tooltip("Qualora il width o height venisse modificato runtime, vuoi che automaticamente venga allungata la scala del quad per adeguare il rapport? DA ANIMARE UN CELLIPDDIO NO?")]
    public bool autoResize;

	[EnableIf("autoResize")]
	public Transform quadTela;
	[EnableIf("autoResize")]
	[Tooltip("Setta a zero per ignorare i nuovi parametri di height e width e assegnarcene di automatici")]
	public int dimensioneMassima;


    [Header("DEBUG")]
    [Header("Texture disegnata dalla camera")]
	[ReadOnly]
	public RenderTexture renderTextureCamera;
	[ReadOnly]
	public CustomRenderTexture renderTextureOutput;
	[ReadOnly]
	public Texture2D textureControlloColore;

	
	[ReadOnly]
	public bool inizializzato;
	[SerializeField][ButtonInspector(nameof(Resetta))]private bool inspector_bottone_20;

	public EventoRenderTexture eventoInizializzato;

	void Start () {
        if (telecameraCheDisegna == null) telecameraCheDisegna = Camera.main;
        // Inizializza writes to the material, so with none assigned the automatic start is turned
        // off.
        if (materialeSuCuiDisegnare == null) onStart = false;
        if (onStart) Inizializza();
	}


	/// <summary>
	/// Overwrites the serialized width and height before rebuilding; with autoResize on,
	/// ResizeQuadTexture may still change them.
	/// </summary>
	public void Inizializza(int width, int height)
	{
		this.width = width;
		this.height = height;
		Inizializza ();
	}
	public void Inizializza()
	{
        // Previous textures are released before new ones are made, so repeated calls free the old
        // GPU memory.
        if (renderTextureCamera != null) renderTextureCamera.Release();
        if (renderTextureOutput != null) renderTextureOutput.Release();

        // Runs before the textures are created because it can change width and height.
        if (autoResize) ResizeQuadTexture();
		// 32-bit depth buffer; the material ends up sampling renderTextureOutput, since the later
		// assignment replaces the camera texture.
		renderTextureCamera = new RenderTexture ( width , height , 32, formatoRenderTexture);
		telecameraCheDisegna.targetTexture = renderTextureCamera;
		materialeSuCuiDisegnare.mainTexture = renderTextureCamera;
		renderTextureOutput = new CustomRenderTexture( width , height, formatoColore);
		telecameraCheDisegna.targetTexture = renderTextureCamera;
		materialeSuCuiDisegnare.mainTexture = renderTextureOutput;
		

		if (quadTela != null) quadTela.gameObject.SetActive (true);

        renderTextureCamera.filterMode = modalitaFiltro;
        renderTextureOutput.filterMode = modalitaFiltroOutput;
		renderTextureOutput.doubleBuffered = doubleBufferedOutput;

        if (quadTela != null) quadTela.gameObject.SetActive(true);
        

        // Set last, so Update stops rebuilding until Resetta clears it.
        inizializzato = true;
		if (eventoInizializzato != null) eventoInizializzato (this);
	}

	public void ResizeQuadTexture()
	{
        // Requires quadTela. With the device limit on, width is clamped to
        // SystemInfo.maxTextureSize only when larger; otherwise a positive dimensioneMassima
        // always replaces width, even when bigger. Height is computed through
        // Utility.PercentualeSu from the old width before width is overwritten, so the order of
        // these two lines matters.
        if (limitaDimensioneMassimaPerDevice)
        {
            if (SystemInfo.maxTextureSize < width)
            {
                height = (int) Utility.PercentualeSu(width, height, SystemInfo.maxTextureSize);
                width = SystemInfo.maxTextureSize;
            }
        }
        else
        {
            if (dimensioneMassima > 0)
            {
                height = (int)Utility.PercentualeSu(width, height, dimensioneMassima);
                width = dimensioneMassima;
            }
        }
		
		// Only the x scale changes, from the new width/height ratio; y and z stay as they were.
		Vector3 nuovaScala = quadTela.transform.localScale;
		float percentualeSu = Utility.PercentualeSu (width, height, 1);
        nuovaScala.x = percentualeSu;
		quadTela.transform.localScale = nuovaScala;
	}

	void Update () {
		// Dopo un Resetta ricrea le render texture
		if (creaAtRuntime && !inizializzato && materialeSuCuiDisegnare != null) Inizializza();
	}
	
	
	public float PercentualeColore(Color colore, float tolleranza = 0.1F, bool ancheAlfa = false)
	{
		// The readback texture is reused between calls and rebuilt when missing or when
		// risoluzioneControlliPercentuale no longer matches its size.
		if (textureControlloColore == null || textureControlloColore.width != risoluzioneControlliPercentuale.x || textureControlloColore.height != risoluzioneControlliPercentuale.y)
		{
            
            textureControlloColore = new Texture2D(risoluzioneControlliPercentuale.x, risoluzioneControlliPercentuale.y, TextureFormat.RGBA32, 0, true);
		}

		CopiaTextureInTextureControllo (textureControlloColore);


		Color32[] pixelsArray = textureControlloColore.GetPixels32();

		int cont = 0;
		if (ancheAlfa)
        {
            for (int i = 0; i < pixelsArray.Length; i++)
            {
                if (Utility.ColoriUguali(pixelsArray[i], colore, tolleranza))
                {
                    cont += 1;
                }
            }
        }
        else
        {
			// RGB mode forces the reference alpha to 1 and compares colour channels only, so the
			// alpha of rendered pixels does not matter.
			Color alfa = new Color (colore.r, colore.g, colore.b, 1);
            for (int i = 0; i < pixelsArray.Length; i++)
            {
                if (Utility.ColoriUgualiRGB(pixelsArray[i], alfa, tolleranza))
                {
                    cont += 1;
                }
            }
        }

        // Turns the match count into a share of all pixels; this method keeps the readback texture
        // for the next call.
        return Utility.PercentualeDiTotale (cont, pixelsArray.Length); 
	}

	public Color PercentualeCanaleRGBA()
	{
        if (textureControlloColore == null || textureControlloColore.width != risoluzioneControlliPercentuale.x || textureControlloColore.height != risoluzioneControlliPercentuale.y)
        {
            textureControlloColore = new Texture2D(risoluzioneControlliPercentuale.x, risoluzioneControlliPercentuale.y, TextureFormat.RGBA32, 0, true);
        }

        CopiaTextureInTextureControllo (textureControlloColore);
		Color32[] pixelsArray = textureControlloColore.GetPixels32();

		Color mediaTextureColore = new Color ( AverageColor (pixelsArray, 0), AverageColor (pixelsArray, 1), AverageColor (pixelsArray, 2), AverageColor (pixelsArray, 3) ) ;


		// Destroying the shared texture makes Unity's null check succeed next time, so the
		// following analysis call allocates a new one.
		DestroyImmediate (textureControlloColore);


		return mediaTextureColore;
        
	}

	public float PercentualeNero()
	{
        if (textureControlloColore == null || textureControlloColore.width != risoluzioneControlliPercentuale.x || textureControlloColore.height != risoluzioneControlliPercentuale.y)
        {
            textureControlloColore = new Texture2D(risoluzioneControlliPercentuale.x, risoluzioneControlliPercentuale.y, TextureFormat.RGBA32, 0, true);
        }

        CopiaTextureInTextureControllo (textureControlloColore);
		Color32[] pixelsArray = textureControlloColore.GetPixels32();


        int cont = 0;
		for (int i = 0; i < pixelsArray.Length; i++)
		{
			// Only exact zero RGB counts as black; alpha is ignored and no tolerance applies.
			if (pixelsArray[i].r == 0 && pixelsArray[i].g == 0 && pixelsArray[i].b == 0)
			{
				cont += 1;
			}
		}
		DestroyImmediate (textureControlloColore);

		return Utility.PercentualeDiTotale (cont, pixelsArray.Length); 
	}

	public Texture2D CopiaRenderTextureInTextureControllo()
	{

        if (textureControlloColore == null || textureControlloColore.width != risoluzioneControlliPercentuale.x || textureControlloColore.height != risoluzioneControlliPercentuale.y)
        {
            textureControlloColore = new Texture2D(risoluzioneControlliPercentuale.x, risoluzioneControlliPercentuale.y, TextureFormat.RGBA32, 0, true);
        }

        CopiaTextureInTextureControllo (textureControlloColore);

		// Returns the shared field instance, not a copy, so later analysis calls overwrite or
		// destroy what the caller holds.
		return textureControlloColore;
	}


    //PRIVATE HELPER
    float AverageColor(Color32[] pixels, int canale) {
		// Samples a 63 by 63 grid at fractions 1/64 to 63/64 of each side; on a 128 by 128
		// texture, xPos 1 and yPos 63 read column 2 of row 126, index 126*128+2. The fractions
		// stay below 1, so the index always falls inside the pixel array.
		const int sampleResolution = 64 ;
		int w = textureControlloColore.width;
		int h = textureControlloColore.height;
        int max = 256;
		float verticalTotal = 0;
		float verticalAverage;
		float xPos;
		float yPos;
		for ( xPos = 1.0f ; xPos < sampleResolution ; xPos ++ ) {
			for ( yPos = 1.0f ; yPos < sampleResolution ; yPos ++ ) {
				int val ;
				Color32 p = pixels[(int)((yPos / sampleResolution) * h) * w + (int)((xPos / sampleResolution) * w)];
				val = canale == 0 ? p.r : canale == 1 ? p.g : canale == 2 ? p.b : p.a;
				verticalTotal += val;
            }

		}
		verticalAverage = ( verticalTotal ) / (sampleResolution * sampleResolution);
        return Utility.Scala0_1Da(max, 255 , verticalAverage);
	}
    
	
	public void Resetta()
	{
		// Only clears the flag; the textures are released and rebuilt by the next Inizializza,
		// which Update triggers when creaAtRuntime is on and a material is set.
		inizializzato = false;
    }
	void OnDestroy()
	{
         
         // Frees the GPU memory of both textures when the component is destroyed.
         if (renderTextureCamera != null) renderTextureCamera.Release();
         if (renderTextureOutput != null) renderTextureOutput.Release();
     }

     private void Reset()
     {
         // Editor Reset callback: prefers a Camera on the same object, otherwise falls back to
         // Camera.main.
         Camera telecameraCorrente = GetComponent<Camera>();
         if (telecameraCorrente != null)
         {
             telecameraCheDisegna = telecameraCorrente;
         }
         else
         {
             telecameraCheDisegna = Camera.main;
         }
     }
}
