using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ExamineTests
{
    static GameObject Make(string name, Vector3 pos, params System.Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.position = pos;
        return go;
    }

    static void Scene()
    {
        var player = Make("Player", Vector3.zero, typeof(PlayerHP), typeof(PlayerModel), typeof(PlayerMovement));
        player.tag = "Player";
        player.GetComponent<PlayerMovement>().Speed = 6;
        var model = player.GetComponent<PlayerModel>();
        model.Male = Make("Male", Vector3.zero, typeof(Animator));
        model.Female = Make("Female", Vector3.zero, typeof(Animator));
        model.Male.transform.parent = model.Female.transform.parent = player.transform;
        var camera = Make("Main Camera", Vector3.zero, typeof(Camera));
        camera.tag = "MainCamera";
        var textbox = Make("Textbox", Vector3.zero, typeof(RectTransform), typeof(TextboxBehaviour)).GetComponent<TextboxBehaviour>();
        textbox.icon = Make("Icon", Vector3.zero, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        textbox.textMeshPro = Make("Text", Vector3.zero, typeof(RectTransform), typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        var sign = Make("Sign", new Vector3(0, 0, 3), typeof(Examinable)).GetComponent<Examinable>();
        sign.radius = 1;
        sign.title = "Sign";
        sign.examineText = "Beware of the dragon.";
    }

    [Fact]
    public void WalkingUpShowsTheTitleAndFShowsTheText()
    {
        PlayerPrefs.filePath = Path.GetTempFileName();
        Engine.scenes["Test"] = Scene;
        Engine.Load("Test");
        for (int f = 0; f < 25; f++)
            Engine.Frame(KeyCode.W);
        Engine.Frame();
        Assert.Equal("Sign", TextboxBehaviour.i.textMeshPro.text);

        Engine.Frame(KeyCode.F);
        for (int f = 0; f < 120; f++)
            Engine.Frame();
        Assert.Equal("Beware of the dragon.", TextboxBehaviour.i.textMeshPro.text);
    }
}
