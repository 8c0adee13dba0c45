/*
 * Tests four scene components by driving them through EngineHost, which runs frames and touches
 * objects much as Unity would. Each test first calls EngineHost.Reset and builds its objects with
 * a helper factory (Button, GradientImage or Renderers). It then checks what the component
 * produced: renderer colours, generated vertex colours, material render queues or text colours.
 * ColorAt finds a generated vertex by its exact position, so the tests look up only the
 * whole-number corners of the 100 x 100 image.
 */
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;
using UIGradient = UnityEngine.UI.Gradient;

// Components that scenes place, run by the engine stand-in as Unity would: MultiImageButton,
// Gradient, SetRenderQueue and TransparencyAnimation.
public class SceneComponentsTests
{
	// A button whose target graphic has a label and a hidden icon below it.
	static MultiImageButton Button(out Graphic[] graphics)
	{
		GameObject root = UIObject("Button");
		Image image = root.AddComponent<Image>();
		Text label = UIObject("Label", root.transform).AddComponent<Text>();
		GameObject iconObj = UIObject("Icon", root.transform);
		Image icon = iconObj.AddComponent<Image>();
		// The icon is inactive, but it stays in the graphics array, so the asserts expect the
		// button to tint hidden graphics as well.
		iconObj.SetActive(false);
		MultiImageButton button = root.AddComponent<MultiImageButton>();
		button.targetGraphic = image;
		ColorBlock colors = button.colors;
		colors.normalColor = Color.white;
		colors.pressedColor = Color.red;
		colors.disabledColor = Color.gray;
		button.colors = colors;
		// The array order matches the assert loops, and each assert passes g.name so a failure
		// names the graphic that kept the wrong colour.
		graphics = new Graphic[] { image, label, icon };
		return button;
	}

	[Fact]
	public void MultiImageButton_TintsEveryGraphicByItsStateAndRefusesOtherTransitions()
	{
		EngineHost.Reset();
		MultiImageButton button = Button(out Graphic[] graphics);

		// Pressed, then released.
		EngineHost.Touch(button.gameObject);
		// The asserts expect the first frame after the touch to show the pressed colour and the
		// next frame to return to normal.
		EngineHost.RunFrame();
		foreach (Graphic g in graphics)
			Assert.True(g.canvasRenderer.GetColor() == Color.red, g.name);

		EngineHost.RunFrame();
		foreach (Graphic g in graphics)
			Assert.True(g.canvasRenderer.GetColor() == Color.white, g.name);

		// No frame is run here, so the disabled tint must reach every graphic as soon as
		// interactable changes.
		button.interactable = false;
		foreach (Graphic g in graphics)
			Assert.True(g.canvasRenderer.GetColor() == Color.gray, g.name);

		// Every transition other than ColorTint throws.
		button.transition = Selectable.Transition.None;
		// Setting transition alone does not throw; the exception is expected at the next state
		// change, when the button applies its tint.
		Assert.Throws<System.NotSupportedException>(() => button.interactable = true);
	}

	// A 100 x 100 image (corners at -50 and 50) with a red-to-blue gradient.
	static (Image, UIGradient) GradientImage(UIGradient.Blend blend)
	{
		GameObject go = UIObject("Gradient");
		Image image = go.AddComponent<Image>();
		UIGradient gradient = go.AddComponent<UIGradient>();
		gradient.vertex1 = Color.red;
		gradient.vertex2 = Color.blue;
		gradient.BlendMode = blend;
		return (image, gradient);
	}

	static Color32 ColorAt(Image image, float x, float y)
	{
		foreach (UIVertex v in EngineHost.Vertices(image))
			if (v.position.x == x && v.position.y == y)
				return v.color;
		// Exact float comparison is enough here because the corners sit at -50 and 50.
		throw new System.InvalidOperationException("no vertex at " + x + ", " + y);
	}

	[Fact]
	public void Gradient_ColoursTheVerticesByDirectionAndBlendAndNotWhileDisabled()
	{
		EngineHost.Reset();
		(Image image, UIGradient gradient) = GradientImage(UIGradient.Blend.Override);

		// Vertical (the default): vertex1 at the lower edge, vertex2 at the upper.
		Assert.Equal((Color32)Color.red, ColorAt(image, -50, -50));
		Assert.Equal((Color32)Color.red, ColorAt(image, 50, -50));
		Assert.Equal((Color32)Color.blue, ColorAt(image, -50, 50));
		Assert.Equal((Color32)Color.blue, ColorAt(image, 50, 50));

		gradient.gradientDir = UIGradient.GradientDir.Horizontal;
		Assert.Equal((Color32)Color.red, ColorAt(image, -50, 50));
		Assert.Equal((Color32)Color.blue, ColorAt(image, 50, -50));
		Assert.Equal(UIGradient.Type.Horizontal, gradient.GradientType);

		// Multiply and Add blend with the graphic's colour; Add is clamped.
		gradient.gradientDir = UIGradient.GradientDir.Vertical;
		gradient.BlendMode = UIGradient.Blend.Multiply;
		image.color = new Color(0.5f, 1f, 1f);
		// Multiply: red (1,0,0) times (0.5,1,1) gives (0.5,0,0), and blue times the same colour
		// stays (0,0,1).
		Assert.Equal((Color32)new Color(0.5f, 0, 0), ColorAt(image, -50, -50));
		Assert.Equal((Color32)Color.blue, ColorAt(image, -50, 50));

		gradient.BlendMode = UIGradient.Blend.Add;
		image.color = new Color(0.5f, 0f, 0.5f);
		// Add: red plus (0.5,0,0.5) is (1.5,0,0.5), clamped to (1,0,0.5); blue plus it is
		// (0.5,0,1.5), clamped to (0.5,0,1).
		Assert.Equal((Color32)new Color(1f, 0f, 0.5f), ColorAt(image, -50, -50));
		Assert.Equal((Color32)new Color(0.5f, 0f, 1f), ColorAt(image, -50, 50));

		gradient.enabled = false;
		// When disabled, the vertices keep the graphic's own colour, so the component must stop
		// rewriting the mesh.
		Assert.Equal((Color32)image.color, ColorAt(image, -50, -50));
	}

	// A renderer with a child and a grandchild renderer, all sharing one material.
	static (MeshRenderer root, MeshRenderer child, MeshRenderer grandchild, Material shared) Renderers()
	{
		var shared = new Material(Shader.Find("Standard"));
		MeshRenderer root = new GameObject("Root").AddComponent<MeshRenderer>();
		MeshRenderer child = new GameObject("Child").AddComponent<MeshRenderer>();
		MeshRenderer grandchild = new GameObject("Grandchild").AddComponent<MeshRenderer>();
		child.transform.SetParent(root.transform);
		grandchild.transform.SetParent(child.transform);
		root.sharedMaterial = shared;
		child.sharedMaterial = shared;
		grandchild.sharedMaterial = shared;
		return (root, child, grandchild, shared);
	}

	[Fact]
	public void SetRenderQueue_AwakeSetsTheQueueOnTheRendererAndEveryDescendantAndASpawnSetsItAgain()
	{
		EngineHost.Reset();
		var (root, child, grandchild, shared) = Renderers();

		root.gameObject.AddComponent<SetRenderQueue>();

		// AddComponent runs Awake at once, so the sorting order and queues are checked without
		// running a frame.
		Assert.Equal(50, root.sortingOrder);
		Assert.Equal(3000, root.material.renderQueue);
		Assert.Equal(3000, child.material.renderQueue);
		Assert.Equal(3000, grandchild.material.renderQueue);
		// Each renderer got its own copy: the shared material keeps its queue.
		Assert.Equal(2000, shared.renderQueue);

		// A pooled object's queue is set again each time it is spawned.
		SpawnPool pool = PoolManager.Pools["CardSpawner"];
		Transform row = pool.Spawn("Quest", null);
		row.gameObject.AddComponent<SetRenderQueue>();
		pool.Despawn(row);
		// The queue is changed while the object is despawned, so only a reset on the next spawn
		// can bring it back to 3000.
		row.GetComponent<Renderer>().material.renderQueue = 10;

		Transform again = pool.Spawn("Quest", null);

		// The pool hands back the same instance, which proves that the earlier component, not a
		// new one, reapplied the queue.
		Assert.Same(row, again);
		Assert.Equal(3000, again.GetComponent<Renderer>().material.renderQueue);
	}

	[Fact]
	public void TransparencyAnimation_FadesTheSpriteAndWhitensTheText()
	{
		EngineHost.Reset();
		var go = new GameObject("Fader");
		tk2dSprite sprite = go.AddComponent<tk2dSprite>();
		sprite.color = new Color(1f, 0.5f, 0.25f, 1f);
		TransparencyAnimation fade = go.AddComponent<TransparencyAnimation>();
		fade.textMesh = new GameObject("Text").AddComponent<TextMesh>();
		fade.textMesh.color = Color.red;
		fade.alphaValue = 0.4f;

		// One frame is enough for the component to apply alphaValue.
		EngineHost.RunFrame();

		// The sprite keeps its RGB and only its alpha becomes 0.4, while the text's red is
		// replaced by white at that alpha.
		Assert.True(sprite.color == new Color(1f, 0.5f, 0.25f, 0.4f));
		Assert.True(fade.textMesh.color == new Color(1f, 1f, 1f, 0.4f));
	}
}
