/*
 * Builds and drives one stage tile on a stage-select screen. Create instantiates the prefab and
 * sets the stage number, the jam-button side and the parent canvas; Init must then run to load the
 * thumbnail, build a Stage model and fill the button maps. The dictionaries map each piece button
 * to whether its puzzle is playable, and the hide and show methods read them on hover and click.
 * Pointer handlers scale the tile, play or stop its texture and notify the cursor manager, and a
 * piece-button click is forwarded through the onClickPieceButton callback with the stage number
 * and button id. StageIconImage tests whether the tile lies on screen.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ElnoDex.Repository;
using ElnoDex.Model;
using ElnoDex.Repository.SaveData;
using ElnoDex.Model.SaveData;
using ColorMomoConsts = ElnoDex.Consts;
using Libs;
using ExtensionMethods;

namespace ElnoDex {

public class StageIcon : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler, IPointerDownHandler {
    
	[SerializeField] Image imageStage;
	[SerializeField] Image imageBackGround;
	[SerializeField] Button[] buttonPieces;
	[SerializeField] Button[] buttonPiecesJam;
	[SerializeField] Button buttonJam;
	[SerializeField] int stageNo;

	PuzzleTexture puzzleTexture;
	Stage stage;

	const bool SET_SHADER_COLOR = true;
	const bool SET_SHADER_MONOCHROME = false;
	const int JAM_BUTTON_ID = -1;

	/// <summary>
	/// Resting scale of the tile; hovering a playable stage grows it to Vector3.one.
	/// </summary>
	readonly Vector3 normalScale = new Vector3(0.9f, 0.9f, 1f);
	/// <summary>
	/// Local x given to jam piece buttons when they sit on the left side.
	/// </summary>
	readonly float leftPieceButtonPos = -29f;
	bool isPlayable = false;
	bool jamPieceButtonIsLeft = false;
	/// <summary>
	/// Maps each normal piece button to whether its puzzle is playable; rebuilt by SetupButtonState
	/// and read by HideButtonsPieces and ShowButtonsPieces, so those must not run before Init.
	/// </summary>
	Dictionary<Button, bool> normalPieceButtonActiveMap;
	Dictionary<Button, bool> jamPieceButtonActiveMap;
	/// <summary>
	/// Pairs the jam button with true when any jam piece is playable.
	/// </summary>
	KeyValuePair<Button, bool> jamButtonActiveMap;
	RectTransform _parentCanvas;
	/// <summary>
	/// Ids of puzzles flagged new, refreshed by SetupUnlockedState, which always assigns a fresh
	/// list rather than changing this one in place.
	/// </summary>
	List<int> currentNewOpenPuzzleIds = new List<int>();

	/// <summary>
	/// Only sets fields; the caller still has to call Init, because stage, the button maps and
	/// puzzleTexture stay unassigned until then.
	/// </summary>
	public static StageIcon Create(int stageNo, bool jamPieceButtonIsLeft, RectTransform parentCanvas) {
		var obj = Instantiate(PrefabRepository.GetInstance().GetPrefab("stageIcon"));
		var icon = obj.GetComponent<StageIcon>();
		icon.stageNo = stageNo;
		icon.jamPieceButtonIsLeft = jamPieceButtonIsLeft;
		icon._parentCanvas = parentCanvas;
		return icon;
	}

	/// <summary>
	/// Loads the thumbnail from the movie or still-image repository depending on the picture spec,
	/// gives the stage image the texture's material, and gives the background a new default-shader
	/// material reusing its current texture.
	/// </summary>
	void SetThumbnail (StageSpec spec) {
		puzzleTexture = new PuzzleTexture(
			spec.pictureSpec.movie ?
			MovieTextureRepository.GetInstance().GetTexture(spec.pictureSpec.thumbnail):
			TextureRepository.GetInstance().GetTexture(spec.pictureSpec.thumbnail)
		);

		imageStage.material = puzzleTexture.CreateMaterial();
		imageBackGround.material = CreateMaterial(imageBackGround.material.mainTexture);

		SetShader(SET_SHADER_COLOR);
	}

	Material CreateMaterial(Texture texture) {
		Shader shader = ShaderRepository.GetInstance().GetShader(PuzzleShader.Default);
		Material material = new Material(shader);
		material.mainTexture = texture;
		material.color = Color.white;
		return material;
	}

	public void Init () {
        var spec = StageSpecRepository.GetInstance().Find(stageNo);
        // Find yields an optional spec; when none is found, SetThumbnail is skipped and
        // puzzleTexture is not assigned here.
        spec.forEach(s => SetThumbnail(s));

        puzzleTexture.Play();
        this.gameObject.transform.localScale = normalScale;
        puzzleTexture.Stop();

		// SetupButtonState must come before the playable check and the jam-point view, since it
		// creates stage and sets isPlayable.
		SetupPieceButtonPos();
		SetupButtonState();

        if (isPlayable) {
            SetupUnlockedState();
        }
        CreateRequiredJamPointViewIfNeeded();
	}

	void SetupPieceButtonPos () {
		if (!jamPieceButtonIsLeft) {
			return;
		}

		// Only the x coordinate moves; y and z keep their prefab values.
		buttonPiecesJam.EachWithIndex((Button button, int index) => {
			RectTransform rectTransform = button.GetComponent<RectTransform>();
			rectTransform.localPosition = new Vector3(leftPieceButtonPos, rectTransform.localPosition.y, rectTransform.localPosition.z);
		});
	}

	void SetupIsPlayable(Stage stage) {
		isPlayable = stage.IsPlayable();
	}

	void CreateRequiredJamPointViewIfNeeded() {
        // Opened stages get no overlay; unopened ones get the lock image and the required jam
        // point view, each added at most once.
        int requiredJamPoint = stage.RequiredJamPoint();
        if (stage.IsAlreadyOpened()) {
            return;
        }
        CreateCanNotPlayImageIfNothing();
        CreateRequiredJamPointViewIfNothing(requiredJamPoint);
	}

	public bool NeedStageUnlockEffect () {
        return stage.IsNewOpen();
	}

	public bool IsInScreen() {
        return imageStage.GetComponent<StageIconImage>().IsVisible(_parentCanvas);
	}

    void CreateCanNotPlayImageIfNothing() {
        // Looks the overlay up by the GameObject name given in CreateCanNotPlayImage, so repeated
        // Init or StageOpened calls don't stack copies.
        if (gameObject.transform.FindChild("ImageCanNotPlay") != null) {
            return;
        }
        CreateCanNotPlayImage();
    }

    void CreateRequiredJamPointViewIfNothing(int requiredJamPoint) {
        // The name matches the one CreateRequiredJamPointView assigns after Instantiate, which
        // would otherwise carry a (Clone) suffix.
        if (gameObject.transform.FindChild("RequiredIkemenPointView") != null) {
            return;
        }
        CreateRequiredJamPointView(requiredJamPoint);
    }

	void SetupUnlockedState() {
        // With no new puzzle the list is emptied, so CreatePuzzleReleaseEffectIfNeeded returns
        // false.
        if (!stage.AnyNewPuzzle()) {
            currentNewOpenPuzzleIds = new List<int>();
            return;
        }

        currentNewOpenPuzzleIds = stage.PuzzleStatuses
                                       .Where(ps => ps.IsNew())
                                       .Select(ps => ps.Id)
                                       .ToList();
	}

	/// <summary>
	/// Rebuilds the Stage model from stageNo on each call, so saved status changes such as
	/// StageOpened's are picked up, then refills the maps and hides every button.
	/// </summary>
	void SetupButtonState() {
        stage = new Stage(stageNo);
        SetupIsPlayable(stage);
        SetupNormalPuzzleButtonState();
        SetupJamPuzzleButtonState();
        HideButtonsPieces();
    }

	void SetupNormalPuzzleButtonState() {
		normalPieceButtonActiveMap = new Dictionary<Button, bool>();
		// The n-th normal status pairs with buttonPieces[n], so the array needs at least as many
		// buttons as statuses; Add throws if a button appears twice.
		stage.NormalPuzzleStatuses().EachWithIndex((PuzzleStatus s, int index) => {
			normalPieceButtonActiveMap.Add(buttonPieces[index], s.IsPlayable());
			// Cleared puzzles swap to their cleared sprites whether or not they are playable.
			if (s.IsClear()) {
                SetClearedButtonImage(buttonPieces[index]);
            }
		});
	}

	void SetupJamPuzzleButtonState() {
		jamPieceButtonActiveMap = new Dictionary<Button, bool>();
		stage.JamPuzzleStatuses().EachWithIndex((PuzzleStatus s, int index) => {
			jamPieceButtonActiveMap.Add(buttonPiecesJam[index], s.IsPlayable());
			if (s.IsClear()) {
                SetClearedButtonImage(buttonPiecesJam[index]);
            }
		});

        // Example: jam statuses with playable false and true give true, so the jam button shows;
        // no jam statuses give false.
        jamButtonActiveMap = new KeyValuePair<Button, bool>(buttonJam, jamPieceButtonActiveMap.Values.Any(isActive => isActive));
	}

	/// <summary>
	/// Returns true only when new puzzles exist and the tile is on screen; the particle's finish
	/// callback then clears each new mark.
	/// </summary>
	public bool CreatePuzzleReleaseEffectIfNeeded() {
        SetupUnlockedState();
        if (!currentNewOpenPuzzleIds.Any() || !IsInScreen()) {
            return false;
        }
        PuzzleReleaseEffect particle = PuzzleReleaseEffect.Create(imageBackGround.gameObject);
        // The local keeps the list captured now; later SetupUnlockedState calls assign a new list
        // to the field, leaving this one intact.
        var newOpenPuzzleIds = currentNewOpenPuzzleIds;
        particle.finishedMethod = () => {
            newOpenPuzzleIds.ForEach(id => {
                stage.FindPuzzleStatus(id).get
                     .UnsetNewMark();
            });
        };
        return true;
	}

	RawImage CreateCanNotPlayImage() {
		var obj = new GameObject("ImageCanNotPlay");
		var rawImage = obj.AddComponent<RawImage>();
		var texture = TextureRepository.GetInstance().GetTexture("tbl_blk");
		SetupCanNotPlayImage(rawImage, texture);
		SetupCanNotPlayImageTransform(obj.GetComponent<RectTransform>(), texture);
		return rawImage;
	}

	void SetupCanNotPlayImage(RawImage rawImage, Texture texture) {
		var material = new Material(Shader.Find("Custom/Unlit/StageLockImage"));
		material.mainTexture = texture;
		rawImage.material = material;
	}

	/// <summary>
	/// Sized to the texture's pixel width and height and centred on the ImageBg child, which must
	/// exist under this tile.
	/// </summary>
	void SetupCanNotPlayImageTransform(RectTransform rectTransform, Texture texture) {
		rectTransform.SetParent(this.transform);
		rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
		rectTransform.localPosition = rectTransform.parent.FindChild("ImageBg").localPosition;
		rectTransform.localScale = Vector3.one;
	}

	GameObject CreateRequiredJamPointView(int requiredJamPoint) {
		var obj = Instantiate(PrefabRepository.GetInstance().GetPrefab("RequiredIkemenPointView"));
		obj.name = "RequiredIkemenPointView";
		SetupRequiredJamPoint(obj, requiredJamPoint);
		SetupRequiredJamPointViewTransform(obj.transform);
		return obj;	
	}

	void SetupRequiredJamPoint(GameObject obj, int point) {
		obj.GetComponent<RequiredJamPointTextView>().UpdateText(point);
	}

	/// <summary>
	/// Parented first so that localPosition and localScale are relative to this tile.
	/// </summary>
	void SetupRequiredJamPointViewTransform(Transform transform) {
		transform.SetParent(this.transform);
		transform.localPosition = transform.parent.FindChild("ImageBg").localPosition;
		transform.localScale = Vector3.one;
	}

	/// <summary>
	/// The thumbnail animates on hover even for unplayable stages; sound, enlargement and the
	/// cursor change happen only when the stage is playable.
	/// </summary>
	public void OnPointerEnter (PointerEventData eventData) {
		puzzleTexture.Play();

		if (!isPlayable)  {
            return;
        }
		SoundManager.GetInstance().PlaySe(SoundManager.SE_TYPE.MOUSE_IN);
		this.gameObject.transform.localScale = Vector3.one;
        MouseCursorManager.OnPointerEnter(imageStage);
	}

	/// <summary>
	/// Reset of scale, buttons and texture runs for every stage; only the cursor notice depends on
	/// isPlayable.
	/// </summary>
	public void OnPointerExit (PointerEventData eventData) {
		OnPointerExitProcess();
		if (!isPlayable) {
            return;
        }
        MouseCursorManager.OnPointerExit(imageStage);
	}

	void OnPointerExitProcess() {
		this.gameObject.transform.localScale = normalScale;
		HideButtonsPieces();
		puzzleTexture.Stop();
	}

	/// <summary>
	/// Only the left mouse button reaches the cursor manager; the same holds for OnPointerUp.
	/// </summary>
	public void OnPointerDown(PointerEventData eventData) {
		if (eventData.button != PointerEventData.InputButton.Left) {
            return;
        }
        MouseCursorManager.OnPointerDown();
	}

	public void OnPointerUp(PointerEventData eventData) {
		if (eventData.button != PointerEventData.InputButton.Left) {
            return;
        }
		MouseCursorManager.OnPointerUp();
	}

	/// <summary>
	/// Needs a playable stage and a left-button release in this frame, read through Input rather
	/// than the event data.
	/// </summary>
	public void OnClickPuzzle () {
		if (!isPlayable) {
            return;
        }
		if (!Input.GetMouseButtonUp(ColorMomoConsts.CLICK_LEFT)) {
            return;
        }
		SoundManager.GetInstance().PlaySe(SoundManager.SE_TYPE.DECISION);
		ShowButtonsPieces();
	}

	/// <summary>
	/// Id -1 marks the jam button, which opens the jam pieces; every other id is a piece choice.
	/// </summary>
	public void OnClick (int buttonId) {
		if (buttonId == JAM_BUTTON_ID) {
			OnClickJamButton();
			return;
		}
		OnClickPieceButton(buttonId);
	}

	void OnClickJamButton () {
		ShowButtonsJamPieces();
	}

	/// <summary>
	/// Collapses the tile first, then reports stageNo and buttonId through the callback, which must
	/// be set before a piece is clicked.
	/// </summary>
	void OnClickPieceButton (int buttonId) {
		OnPointerExitProcess();
		SoundManager.GetInstance().PlaySe(SoundManager.SE_TYPE.DECISION);
		_onClickPieceButton(stageNo, buttonId);
	}

	/// <summary>
	/// true selects the default shader and false the monochrome one, for both the stage and
	/// background materials.
	/// </summary>
	void SetShader (bool bColor) {
		PuzzleShader shaderType = bColor ? PuzzleShader.Default : PuzzleShader.Monochrome;
		imageStage.material.shader = ShaderRepository.GetInstance().GetShader(shaderType);
		imageBackGround.material.shader = ShaderRepository.GetInstance().GetShader(shaderType);
	}

	void HideButtonsPieces () {
		foreach (var button in normalPieceButtonActiveMap.Keys) {
			button.gameObject.SetActive(false);
		}
		foreach (var button in jamPieceButtonActiveMap.Keys) {
			button.gameObject.SetActive(false);
		}
		jamButtonActiveMap.Key.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows only normal buttons whose puzzle is playable, plus the jam button when any jam piece
	/// is playable; jam piece buttons wait for OnClickJamButton.
	/// </summary>
	void ShowButtonsPieces () {
		if (!isPlayable) {
            return;
        }
		foreach (var map in normalPieceButtonActiveMap) {
			map.Key.gameObject.SetActive(map.Value);
		}
		jamButtonActiveMap.Key.gameObject.SetActive(jamButtonActiveMap.Value);
	}

	void ShowButtonsJamPieces () {
		if (!isPlayable) {
            return;
        }
		foreach (var map in jamPieceButtonActiveMap) {
			map.Key.gameObject.SetActive(map.Value);
		}
	}

	/// <summary>
	/// Cleared sprites use the original names with c appended, e.g. piece1 becomes piece1c; the
	/// name check keeps a second call from producing piece1cc.
	/// </summary>
	void SetClearedButtonImage(Button button) {

        if (IsClearedSpriteName(button)) {
            return;
        }

        Image image = button.gameObject.GetComponent<Image>();
		image.sprite = CreateSprite(image.sprite);

		SpriteState state = new SpriteState();
		// Each state sprite is swapped too, so the highlighted, pressed and disabled looks match
		// the cleared image.
		state.highlightedSprite = CreateSprite(button.spriteState.highlightedSprite);
		state.pressedSprite = CreateSprite(button.spriteState.pressedSprite);
		state.disabledSprite = CreateSprite(button.spriteState.disabledSprite);
		button.spriteState = state;

        BCButton bcButton = button as BCButton;
        // BCButton records the new sprites as its origin after the swap.
        if (bcButton != null) { bcButton.CaptureOriginSprite(); }
	}

    bool IsClearedSpriteName(Button button) {
		string spriteName = button.gameObject.GetComponent<Image>().sprite.name;
        return spriteName.EndsWith("c");
    }

	Sprite CreateSprite(Sprite origin) {
		// Builds a sprite covering the whole texture with a centred pivot; the texture must exist
		// and be a Texture2D.
		var name = origin.name + "c";
		var texture = TextureRepository.GetInstance().GetTexture(name) as Texture2D;
		var sprite = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		sprite.name = name;
		return sprite;
	}

    /// <summary>
    /// Matches only normal piece buttons, by GameObject name.
    /// </summary>
    public bool DoesPieceButtonExist(string name) {
        return buttonPieces.FirstOrDefault(piecebutton => piecebutton.gameObject.name == name) != null;
    }

	/// <summary>
	/// Saves the open status first so the new Stage built by SetupButtonState sees it, then
	/// refreshes the new-puzzle ids.
	/// </summary>
	public void StageOpened() {
		StageOpenStatusRepository.GetInstance().Store(StageOpenStatus.Create(stage.Id, true));
		SetupButtonState();
		SetupUnlockedState();
	}

	public Action<int, int> onClickPieceButton {
		set {
			_onClickPieceButton = value;
		}
	}
    Action<int, int> _onClickPieceButton;

	/// <summary>
	/// Clears the maps and drops references; the maps exist only after Init.
	/// </summary>
	void OnDestroy() {
		normalPieceButtonActiveMap.Clear();
		jamPieceButtonActiveMap.Clear();
		jamButtonActiveMap = new KeyValuePair<Button, bool>();
		imageStage = null;
		imageBackGround = null;
		buttonPieces = null;
		buttonPiecesJam = null;
		buttonJam = null;
	}
}

public class StageIconImage : MonoBehaviour {
    private RectTransform _rectTransform;

    private RectTransform rectTransform {
        get {
            return _rectTransform ?? (_rectTransform = GetComponent<RectTransform>());
        }
    }

    /// <summary>
    /// Converts the image's world position to a screen point with the main camera, then to a point
    /// local to canvasRect, and counts it visible when strictly inside half the screen size on both
    /// axes; with a 1920 by 1080 size, x must lie in (-960, 960) and y in (-540, 540).
    /// </summary>
    public bool IsVisible(RectTransform canvasRect) {
        var pos = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            canvasRect,
            RectTransformUtility.WorldToScreenPoint(Camera.main, rectTransform.position),
            Camera.main,
            out pos);
        return (
            -Consts.screenSize.x / 2f < pos.x
            && pos.x < Consts.screenSize.x / 2f
            && -Consts.screenSize.y / 2f < pos.y
            && pos.y < Consts.screenSize.y / 2f);
    }
}


}
