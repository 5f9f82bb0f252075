/*
 * Checks the scenes' small helper components and two menu scripts, each on objects the test builds
 * itself. Most tests run commands through Do and read transforms, component fields or Seen
 * afterwards. Some step time directly with World.Run or Engine.Step to watch a value part way
 * through. Logged collects what the game writes to the console, for the menu tests that only log
 * their answers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class SceneHelperTests : GameTest
    {
        // What the game logs (Debug.Log) while the commands run.
        protected string Logged(params string[] lines)
        {
            // The old writer is kept so it can be put back after the commands run.
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try
            {
                Do(lines);
            }
            finally
            {
                // Restoring in finally means a failing command does not leave later tests writing
                // into this test's buffer.
                Console.SetOut(console);
            }
            return log.ToString();
        }

        [Fact]
        public void CameraMoverClampsItsTargetToTheScreenAndArrives()
        {
            Do("call MYGameManager.startNewGameForEpisodeWithName ep1", "call MYGameManager.loadLevelName ep1sc3");
            // Puts the door far right of and below the screen, so the camera's target has to be
            // clamped.
            World.Find("doorAnim").transform.position = new Vector3(5000f, -3000f, 0f);
            Do("call ep1sc3_Controller.doorClicked", "wait 1");
            Camera camera = Camera.main;
            // The 1920 x 1080 screen zoomed from size 5 to 0.8 leaves 84% of it on each side.
            Assert.Equal(1612.8f, camera.transform.position.x, 2);
            // 1080 times 0.84 is 907.2; it is negative because the door lies below.
            Assert.Equal(-907.2f, camera.transform.position.y, 2);
            Assert.Equal(0.8f, camera.orthographicSize, 3);

            Do("add target SpriteRenderer");
            World.Find("target").transform.position = new Vector3(30f, -40f, 0f);
            // The second move starts where the first one ended.
            Do("call CameraMover.GoToTarget target");
            // Halfway through the move, x lies between its old value and the target.
            Assert.InRange(camera.transform.position.x, 1000f, 1612.8f);
            Assert.Equal(0.8f, camera.orthographicSize, 3);
            Do("wait 1");
            // The new target lies inside the bounds, so the camera arrives on it exactly and its
            // size stays 0.8.
            Assert.Equal(30f, camera.transform.position.x, 3);
            Assert.Equal(-40f, camera.transform.position.y, 3);
        }

        [Fact]
        public void CameraScalerWidensTheViewOnANarrowerScreen()
        {
            Screen.width = 1440;
            Do("add camera2 Camera", "add camera2 CameraScaler", "wait 0.1");
            // 1920 over 1440 is 4/3, so size 5 widens to about 6.667.
            Assert.Equal(5f * 4f / 3f, World.Find("camera2").GetComponent<Camera>().orthographicSize, 3);
        }

        [Fact]
        public void AngleRotationTurnsItsUpAxisToThePointer()
        {
            Do("add needle AngleRotation");
            Transform needle = World.Find("needle").transform;
            needle.position = new Vector3(10f, 10f, 0f);
            Input.mousePosition = new Vector3(20f, 10f, 0f);
            Do("wait 0.1");
            // The pointer lies directly right of the needle, so the up axis turns to point right:
            // -90 degrees about z.
            Quaternion right = Quaternion.Euler(0f, 0f, -90f);
            // A turn about z changes only z and w, which for -90 degrees are about -0.7071 and
            // 0.7071.
            Assert.Equal(right.z, needle.rotation.z, 4);
            Assert.Equal(right.w, needle.rotation.w, 4);

            Input.mousePosition = new Vector3(10f, 50f, 0f);
            Do("wait 0.1");
            // The pointer straight above gives the identity rotation: z 0, w 1.
            Assert.Equal(0f, needle.rotation.z, 4);
            Assert.Equal(1f, needle.rotation.w, 4);
        }

        [Fact]
        public void FadeCanvasFadesOverItsDurationAndEndsOnTheTarget()
        {
            CanvasGroup group = World.TextBox.centeredTextparent.GetComponent<CanvasGroup>();
            Manager.StartCoroutine(FadeEffect.FadeCanvas(group, 1f, 0f, 1f));
            World.Run(0.5f, false);
            // Half of a one-second fade from 1 to 0 leaves alpha near 0.5.
            Assert.InRange(group.alpha, 0.4f, 0.6f);
            World.Run(0.6f, false);
            // The fade ends exactly on its target.
            Assert.Equal(0f, group.alpha);

            Manager.StartCoroutine(FadeEffect.FadeCanvas(group, 0f, 1f, 0.4f));
            World.Run(0.2f, false);
            // 0.2 of a 0.4-second fade from 0 to 1 also leaves about 0.5.
            Assert.InRange(group.alpha, 0.4f, 0.6f);
            World.Run(0.3f, false);
            Assert.Equal(1f, group.alpha);

            // A partial fade stays between its two ends.
            Manager.StartCoroutine(FadeEffect.FadeCanvas(group, 1f, 0.5f, 1f));
            World.Run(0.5f, false);
            // Halfway from 1 to 0.5 gives about 0.75.
            Assert.InRange(group.alpha, 0.7f, 0.8f);

            // The game's caption: shown, faded out, hidden and made opaque again.
            Do("call MYGameManager.showTextAndFade Later");
            Assert.Contains("[caption] Later", Seen);
            Assert.False(World.TextBox.centeredTextparent.activeSelf);
            // The caption fade restores alpha to 1 after hiding the parent, so the next caption
            // starts opaque.
            Assert.Equal(1f, group.alpha);
        }

        [Fact]
        public void CustomImageEffectPassesItsSettingsToTheMaterial()
        {
            // With no material yet it does nothing.
            Do("add effect CustomImageEffect", "wait 0.1");
            Material material = new Material();
            World.Find("effect").GetComponent<CustomImageEffect>().EffectMaterial = material;
            Do("set effect {\"Magnitude\":0.05,\"SepiaIntensivity\":0.25}", "wait 0.1");
            // The Magnitude and SepiaIntensivity fields go to the shader properties _Magnitude and
            // _SepiaIntensity.
            Assert.Equal(0.05f, material.GetFloat("_Magnitude"));
            Assert.Equal(0.25f, material.GetFloat("_SepiaIntensity"));
        }

        [Fact]
        public void LocalizedImageShowsTheRussianSpriteOnlyOnARussianSystem()
        {
            Sprite english = new Sprite();
            Sprite russian = new Sprite();
            Do("add ruLogo Image", "add ruLogo LocalizedImage", "add enLogo Image", "add enLogo LocalizedImage");
            foreach (string name in new[] { "ruLogo", "enLogo" })
            {
                World.Find(name).GetComponent<Image>().sprite = english;
                World.Find(name).GetComponent<LocalizedImage>().rusSprite = russian;
            }
            // enLogo is inactive while the language is Russian, so its component runs only after
            // the switch to English.
            World.Find("enLogo").SetActive(false);
            Application.systemLanguage = SystemLanguage.Russian;
            Do("wait 0.1");
            Application.systemLanguage = SystemLanguage.English;
            World.Find("enLogo").SetActive(true);
            Do("wait 0.1");
            // ruLogo keeps the Russian sprite after the switch, so the language is read once, when
            // the component runs.
            Assert.Same(russian, World.Find("ruLogo").GetComponent<Image>().sprite);
            Assert.Same(english, World.Find("enLogo").GetComponent<Image>().sprite);
        }

        [Fact]
        public void MaskAnimStepsThroughItsSpritesEveryTenthOfASecondAndWraps()
        {
            Do("add mask SpriteMask", "add mask maskAnim");
            Sprite[] sprites = { new Sprite(), new Sprite(), new Sprite() };
            World.Find("mask").GetComponent<maskAnim>().sprites = sprites;
            SpriteMask mask = World.Find("mask").GetComponent<SpriteMask>();
            List<Sprite> shown = new List<Sprite>();
            for (int i = 0; i < 25; i++)
            {
                Engine.Step();
                // Only changes are recorded, so each sprite counts once however many steps it
                // stays.
                if (mask.sprite != null && (shown.Count == 0 || shown[shown.Count - 1] != mask.sprite))
                    shown.Add(mask.sprite);
            }
            // In 25 steps the mask shows sprites 1 and 2, wraps to 0 and goes on to 1.
            Assert.Equal(new[] { sprites[1], sprites[2], sprites[0], sprites[1] }, shown);
        }

        [Fact]
        public void DelayerAnimatorTurnsTheAnimatorOnAfterItsDelay()
        {
            Do("add sign Animator");
            Animator animator = World.Find("sign").GetComponent<Animator>();
            animator.enabled = false;
            Do("add sign delayerAnimator", "set sign.timeDelay 0.5", "wait 0.4");
            // 0.4 seconds is inside the 0.5-second delay.
            Assert.False(animator.enabled);
            Do("wait 0.2");
            Assert.True(animator.enabled);
        }

        [Fact]
        public void AnimationEndEventStartsTheChristmasOpeningDialogue()
        {
            Do("call MYGameManager.startNewGameForEpisodeWithName epX",
                "add intro AnimationWithEvents",
                "set startDial {\"trees\":[{\"lines\":[{\"text\":\"Snow!\",\"user\":\"0\",\"end\":true}]}]}",
                "join intro.OnAnimationEnd epXsc1_controller.animComplete", "wait 0.5");
            // Waiting alone does not start the dialogue; it needs the animation's end event.
            Assert.DoesNotContain("Snow!", Seen);
            Do("call AnimationWithEvents.AnimationEnded");
            Assert.Contains("Hero: Snow!", Seen);
        }

        [Fact]
        public void CollideComponentHidesATriggerOfAnotherTagAndDestroysItself()
        {
            Do("add bullet CollideComponent", "add bullet Collider2D",
                "add ball Collider2D", "set ball.isTrigger true",
                "add friend CollideComponent", "add friend Collider2D", "set friend.tagObject \"Friend\"",
                "add mate Collider2D", "set mate.isTrigger true");
            // Each pair is half a unit apart and the pairs are 100 units apart, so each collider
            // overlaps only its partner.
            GameObject ball = World.Find("ball");
            GameObject mate = World.Find("mate");
            mate.tag = "Friend";
            World.Find("bullet").transform.position = new Vector3(100f, 0f, 0f);
            ball.transform.position = new Vector3(100.5f, 0f, 0f);
            World.Find("friend").transform.position = new Vector3(200f, 0f, 0f);
            mate.transform.position = new Vector3(200.5f, 0f, 0f);
            Do("wait 0.1");
            Assert.False(ball.activeSelf);
            // The bullet hides the ball, a trigger with another tag, and then destroys itself.
            Assert.Null(World.Find("bullet"));
            Assert.True(mate.activeSelf);
            // friend's tagObject matches mate's tag, so both stay.
            Assert.NotNull(World.Find("friend"));
        }

        [Fact]
        public void HeroStateControlShowsWhoIsOnBoardWhenTheSceneWakes()
        {
            Manager.setStateForKey("blodDrinked", true);
            Manager.setStateForKey("flintGetOnBoard", true);
            // The hero is created inactive and stays so while the component and fields are set up,
            // so the check runs when it is switched on.
            GameObject hero = World.Place(World.SceneRoot, "hero", typeof(Animator));
            hero.GetComponent<Animator>().SetBool("starving", true);
            hero.SetActive(false);
            HeroStateControl control = hero.AddComponent<HeroStateControl>();
            World.FillFields(control, 0);
            control.flint.SetActive(false);
            control.catarina.SetActive(false);
            hero.SetActive(true);
            // blodDrinked clears the starving flag that was set beforehand.
            Assert.False(hero.GetComponent<Animator>().GetBool("starving"));
            Assert.True(control.flint.activeSelf);
            // flintGetOnBoard shows Flint, and Catarina stays hidden.
            Assert.False(control.catarina.activeSelf);
        }

        [Fact]
        public void RunesBlockInputWhileOneBlinksUnlessThePuzzleLocksThem()
        {
            Do("add runes runasUI", "add buttons Image 3", "add blink GameObject 3");
            runasUI runes = World.Find("runes").GetComponent<runasUI>();
            runes.buttonTap(1);
            Assert.True(runes.blink[1].activeSelf);
            // While a rune blinks, every button stops taking raycasts.
            Assert.All(runes.buttons, b => Assert.False(b.raycastTarget));
            World.Run(0.4f, false);
            Assert.False(runes.blink[1].activeSelf);
            // After 0.4 seconds the blink is over and input returns.
            Assert.All(runes.buttons, b => Assert.True(b.raycastTarget));

            runes.buttonTap(2);
            runes.lockInterface(true);
            World.Run(0.4f, false);
            Assert.False(runes.blink[2].activeSelf);
            // A puzzle lock taken during the blink keeps input off after the blink ends.
            Assert.All(runes.buttons, b => Assert.False(b.raycastTarget));
            runes.lockInterface(false);
            Assert.All(runes.buttons, b => Assert.True(b.raycastTarget));
        }

        [Fact]
        public void AccessTokenMenuRefreshIsAnsweredNotLoggedIn()
        {
            // The button is tapped by its label.
            string log = Logged("add fb AccessTokenMenu", "tap Refresh Access Token");
            Assert.Contains("Error Response: Not logged in", log);
        }

        [Fact]
        public void AppLinksMenuOffersTheDeferredLinkOnlyOnMobile()
        {
            Application.platform = RuntimePlatform.LinuxPlayer;
            // Each Logged call collects only its own commands.
            Assert.Contains("Error Response: Not logged in", Logged("add links AppLinks", "tap Get App Link"));
            // On a desktop player the deferred-link button logs no response.
            Assert.DoesNotContain("Response", Logged("tap Fetch Deferred App Link"));
            Application.platform = RuntimePlatform.Android;
            // The platform is read when the button is tapped, not when the component was added.
            Assert.Contains("Error Response: Not logged in", Logged("tap Fetch Deferred App Link"));
        }
    }
}
