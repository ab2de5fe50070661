/*
 * Tests of page and popup navigation on an empty scene. Each test first loads a scene through
 * SceneManager, which destroys the root objects earlier tests left behind, and then builds a
 * Canvas root that holds the pages and popups it adds. Calls made with false act at once. Animated
 * ones are driven by RunFrames, which steps the engine loop one frame at a time. BackgroundBehind
 * finds the object placed just before a popup among the canvas's children, which is where its
 * background is expected to be.
 */
using Fancy.UINavigation;
using Fancy.UINavigation.Internal;
using Fancy.UINavigation.Test;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class NavigationTests
{
    private readonly Transform _canvas;

    public NavigationTests() {
        SceneManager.LoadScene("Test");
        _canvas = new GameObject("Canvas").AddComponent<Canvas>().transform;
    }

    private T AddHidden<T>(string name) where T : Component {
        var go = new GameObject(name);
        // The object is deactivated before the component is added, so the page or popup starts
        // hidden. SetParent with false keeps its local values under the canvas.
        go.SetActive(false);
        go.transform.SetParent(_canvas, false);
        return go.AddComponent<T>();
    }

    private UIPageBehaviour AddFirstPage() {
        var go = new GameObject("First");
        go.transform.SetParent(_canvas, false);
        // The page is fetched rather than added, so this relies on adding UIFirstPage also giving
        // the object a UIPageBehaviour.
        go.AddComponent<UIFirstPage>();
        return go.GetComponent<UIPageBehaviour>();
    }

    private static void RunFrames(int count) {
        for (int i = 0; i < count; ++i) {
            // Each pass runs one engine frame of MainScene.FrameTime.
            EngineLoop.RunFrame(MainScene.FrameTime);
        }
    }

    [Fact]
    public void FirstPageStartsTheHistoryAndSwitchFirstPageClearsIt() {
        UIPageBehaviour first = AddFirstPage();
        // Adding the first page puts it on top with no further call.
        Assert.Same(first, UIPageBehaviour.GetPageOnTop());

        UIPageBehaviour second = AddHidden<UIPageBehaviour>("Second");
        UIPageBehaviour third = AddHidden<UIPageBehaviour>("Third");
        second.SwitchToThisPage(false);
        third.SwitchToThisPage(false);
        // After two pages were pushed, switching to the first page must drop the whole history, so
        // nothing is left to go back to and both pushed pages are hidden.
        first.GetComponent<UIFirstPage>().SwitchFirstPage(false);

        Assert.True(UIPageBehaviour.IsFirstPageOnTop());
        Assert.False(UIPageBehaviour.CanTopPageGoBack());
        Assert.True(first.IsShown());
        Assert.False(second.IsShown() || third.IsShown());
    }

    [Fact]
    public void SwitchToThisPageCoversTheTopAtOnceOrWhenItsFadeEnds() {
        UIPageBehaviour first = AddFirstPage();
        UIPageBehaviour instant = AddHidden<UIPageBehaviour>("Instant");
        UIPageBehaviour faded = AddHidden<UIPageBehaviour>("Faded");
        // Only this page has a show animation, so only its switch waits for a fade to end.
        faded.showAnimation = faded.gameObject.AddComponent<UIFadeAnimation>();

        instant.SwitchToThisPage(false);
        Assert.Same(instant, UIPageBehaviour.GetPageOnTop());
        Assert.False(first.IsShown());

        // While the fade runs, the old top stays on top and going back is refused. The switch to
        // first made during the fade is expected to be dropped, because faded, not first, is on
        // top after twenty frames.
        faded.SwitchToThisPage();
        first.SwitchToThisPage(false);
        Assert.Same(instant, UIPageBehaviour.GetPageOnTop());
        Assert.False(UIPageBehaviour.CanTopPageGoBack());
        Assert.False(first.IsShown());

        RunFrames(20);
        Assert.Same(faded, UIPageBehaviour.GetPageOnTop());
        // Once the fade ends, the page must be fully opaque and take input again.
        Assert.Equal(1, faded.GetCanvasGroup().alpha);
        Assert.True(faded.GetCanvasGroup().interactable);
    }

    [Fact]
    public void GoBackUntilThisPageOrTheFirstPageOnTopUnlessTheTopCannotHide() {
        UIPageBehaviour first = AddFirstPage();
        UIPageBehaviour second = AddHidden<UIPageBehaviour>("Second");
        UIPageBehaviour third = AddHidden<UIPageBehaviour>("Third");
        UIPageBehaviour fourth = AddHidden<UIPageBehaviour>("Fourth");
        second.SwitchToThisPage(false);
        third.SwitchToThisPage(false);
        fourth.SwitchToThisPage(false);

        // While the top page cannot hide, neither GoBack nor going back to the first page may move
        // it.
        fourth.CanHide = false;
        fourth.GoBack(false);
        first.GoBackUntilThisPageOnTop(false);
        Assert.Same(fourth, UIPageBehaviour.GetPageOnTop());

        fourth.CanHide = true;
        // A single GoBack removes one page and shows the one below it.
        fourth.GoBack(false);
        Assert.Same(third, UIPageBehaviour.GetPageOnTop());
        Assert.True(third.IsShown());
        Assert.False(fourth.IsShown());

        // Every page above first is removed and hidden, not only the top one.
        first.GoBackUntilThisPageOnTop(false);
        Assert.True(UIPageBehaviour.IsFirstPageOnTop());
        Assert.True(first.IsShown());
        Assert.False(second.IsShown() || third.IsShown());

        second.SwitchToThisPage(false);
        // Going back to the first page from any depth through the static call gives the same
        // result.
        PageNavigation.GoBackToFirstPage();
        Assert.True(UIPageBehaviour.IsFirstPageOnTop());
        Assert.True(first.IsShown());
        Assert.False(second.IsShown());
    }

    [Fact]
    public void TopPageGoesBackOnlyWhenAPageIsBelowIt() {
        UIPageBehaviour first = AddFirstPage();
        Assert.True(UIPageBehaviour.IsFirstPageOnTop());
        Assert.False(UIPageBehaviour.CanTopPageGoBack());

        AddHidden<UIPageBehaviour>("Second").SwitchToThisPage(false);
        Assert.False(UIPageBehaviour.IsFirstPageOnTop());
        Assert.True(UIPageBehaviour.CanTopPageGoBack());

        // With exactly one page below, going back leaves the first page on top.
        UIPageBehaviour.TopPageGoBack(false);
        Assert.Same(first, UIPageBehaviour.GetPageOnTop());
    }

    [Fact]
    public void OpenWaitsWhileAPopupIsOpenAndOpenImmediatelyGoesAbove() {
        UIPopupBehaviour first = AddHidden<UIPopupBehaviour>("First");
        UIPopupBehaviour waiting = AddHidden<UIPopupBehaviour>("Waiting");
        UIPopupBehaviour above = AddHidden<UIPopupBehaviour>("Above");

        first.Open(false);
        // The popup is queued behind the open one and keeps its data until it is shown. A queued
        // popup cannot be closed, so ClosePopup gives false.
        waiting.OpenWithData("level 2", false);
        Assert.False(waiting.IsShown());
        Assert.False(PopupNavigation.ClosePopup(waiting, false));

        // OpenImmediately skips the queue and stacks above the open popup. Closing it uncovers
        // first, not the queued popup.
        above.OpenImmediately(false);
        Assert.Same(above, UIPopupBehaviour.GetCurrentOpeningPopup());
        above.Close(false);
        Assert.Same(first, UIPopupBehaviour.GetCurrentOpeningPopup());

        first.Close(false);
        Assert.False(first.IsShown());
        // Closing the last open popup shows the queued one, with the data passed when it was
        // queued.
        Assert.Same(waiting, UIPopupBehaviour.GetCurrentOpeningPopup());
        Assert.Equal("level 2", waiting.uiData);
        waiting.Close(false);
        Assert.False(UIPopupBehaviour.HasOpeningPopup());
    }

    [Fact]
    public void BackgroundStandsRightBehindTheTopPopupThatNeedsIt() {
        AddHidden<UIPageBehaviour>("Page");
        UIPopupBehaviour lower = AddHidden<UIPopupBehaviour>("Lower");
        UIPopupBehaviour upper = AddHidden<UIPopupBehaviour>("Upper");
        // Only the upper popup sets a colour, so after it closes the background must take the
        // lower popup's default colour.
        upper.backgroundColor = new Color(1, 0, 0, 0.5f);

        lower.Open(false);
        upper.OpenImmediately(false);
        PopupBackground background = BackgroundBehind(upper);
        Assert.True(background.IsShown());
        Assert.Equal(upper.backgroundColor, background.GetComponent<Image>().color);

        upper.Close(false);
        // The same background object is moved behind the next popup and takes that popup's colour.
        Assert.Same(background, BackgroundBehind(lower));
        Assert.Equal(lower.backgroundColor, background.GetComponent<Image>().color);

        lower.Close(false);
        Assert.False(background.IsShown());
    }

    private PopupBackground BackgroundBehind(UIPopupBehaviour popup) {
        // Counts down through the canvas's children and returns the one just before the popup. A
        // popup at index 3 returns the child at index 2. A popup at index 0 starts at -1, never
        // reaches zero and gives null.
        int index = popup.transform.GetSiblingIndex() - 1;
        foreach (Transform child in _canvas) {
            if (index-- == 0) {
                return child.GetComponent<PopupBackground>();
            }
        }
        return null;
    }

    [Fact]
    public void FlowBranchFinishesThenHidesOnceItsViewsAreHidden() {
        // The view is a root object outside the canvas, and the branch waits on it.
        var view = new GameObject("View");
        UIFlowBranch branch = AddHidden<UIFlowBranch>("Branch");
        branch.relativeViews = new[] { view };
        bool activeAtFinish = false;
        // Records whether the branch was still active when it finished, which shows that finishing
        // comes before hiding.
        branch.onBranchFinish.AddListener(() => activeAtFinish = branch.gameObject.activeSelf);

        branch.StartBranchNavigation();
        RunFrames(1);
        // While its view is active, the branch must not finish.
        Assert.False(activeAtFinish);

        view.SetActive(false);
        RunFrames(1);
        Assert.True(activeAtFinish);
        Assert.False(branch.gameObject.activeSelf);
    }

    [Fact]
    public void PersistentCanvasSurvivesASceneLoadAndDestroysTheMarkedChildren() {
        PersistentCanvas canvas = PersistentCanvas.Instance;
        var marked = new GameObject("Marked");
        var unmarked = new GameObject("Unmarked");
        canvas.AddChild(marked, destroyOnSceneLoad: true);
        canvas.AddChild(unmarked, destroyOnSceneLoad: true);
        // This undoes the destroy-on-load mark for one of the two children, so only the other is
        // destroyed.
        canvas.DontDestroyOnSceneLoad(unmarked);

        SceneManager.LoadScene("Next");
        RunFrames(1);

        Assert.True(PersistentCanvas.Instance == canvas);
        // Both checks use Unity's overloaded ==, which treats destroyed objects as null.
        Assert.True(marked == null);
        Assert.True(unmarked != null);
    }

    [Fact]
    public void TestCanvasShowsTheFirstPageOrElseAPopup() {
        UIPageBehaviour page = AddHidden<UIPageBehaviour>("Page");
        // With a hidden page under the canvas and no first page, the test canvas makes that page
        // the first page and shows it as soon as it is added.
        _canvas.gameObject.AddComponent<UITestCanvas>();
        Assert.True(page.GetComponent<UIFirstPage>() != null);
        Assert.Same(page, UIPageBehaviour.GetPageOnTop());
        Assert.True(page.IsShown());

        var popupCanvas = new GameObject("Popup Canvas");
        var popup = new GameObject("Popup").AddComponent<UIPopupBehaviour>();
        popup.transform.SetParent(popupCanvas.transform, false);
        bool shown = false;
        // The listener goes on before the test canvas is added, because adding it opens the popup
        // at once, with no frame run.
        popup.onPopupDidShow.AddListener(() => shown = true);
        popupCanvas.AddComponent<UITestCanvas>();
        Assert.True(shown);
    }
}
