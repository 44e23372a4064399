using UnityEngine.UI;

/// <summary>
/// Graphic that builds no mesh and ignores dirty calls, so it draws nothing but can still be a
/// raycast target.
/// </summary>
public class NonDrawingImage : UnityEngine.UI.Graphic
{

    // RVA: 0x89B044 Offset: 0x89B044 VA: 0x89B044 Slot: 29
    public override void SetMaterialDirty() {
		
	}

    // RVA: 0x89B048 Offset: 0x89B048 VA: 0x89B048 Slot: 28
    public override void SetVerticesDirty() {
		
	}

    // RVA: 0x89B04C Offset: 0x89B04C VA: 0x89B04C Slot: 44
    protected override void OnPopulateMesh(UnityEngine.UI.VertexHelper vh) {
		
	}

}
