using SmartLocalization.Editor;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GameManager : MonoBehaviour
{
    // Cuantos segundos durara el juego
    [SerializeField, Tooltip("En segundos")] private int gameStartTime = 30;
    [SerializeField] private Board board;
    [SerializeField] private Timer timer;
    [SerializeField] private Text pointsTxt;
    [SerializeField] private GameObject timeOut;
    [SerializeField] private BoardSize testSize;
    [SerializeField] private LocalizedText matchMessage;
    [SerializeField] private Button matchButton;

    [SerializeField] private int errorPenalty;
    [SerializeField] private MatchColorsSO matchColors;
    [SerializeField] private MissMatchColorsSO missMatchColors;
    [SerializeField] private ValidMatchesSO validMatches;
    [SerializeField] private CharactersInfoSO charactersInfo;

    [SerializeField] private MissMatchTexts missMatchTexts;

    [SerializeField] private CanvasScaler canvas;
    [SerializeField] private GameObject heart;
    [SerializeField] private FXsManager fxsManager;

    private RectTransform[] hearts;
    private float heartStartY;

    private List<Tile> clickedTiles;
    private List<Match> matches;
    private int Points
    {
        set
        {
            points = value;
            pointsTxt.text = points.ToString();
        }

        get => points;
    }

    private int points;

    [NonSerialized] public UnityEvent OnMatchDone;
    [NonSerialized] public UnityEvent OnMatchButtonPressed;
    [NonSerialized] public InvalidMatchEvent OnInvalidMatch;
    [NonSerialized] public UnityEvent OnValidMatches;
    [NonSerialized] public UnityEvent OnHalfTime;

    private Color matchColor;
    private bool handleBoardSwitching;
    private bool handleMessages;

    private Vector2 canvasRes;
    private int tileSoundIndex;

    public bool CanClickMatch
    {
        get
        {
            return matchButton.interactable;
        }

        set
        {
            matchButton.interactable = value;
        }
    }

    private void Awake()
    {
        Tile.OnClicked += OnTileClicked;
        Tile.OnDialogClicked += OnTileDialogClicked;
        Timer.OnFinished += OnTimeFinished;
        Timer.OnHalfTimePassed += OnHalfTimePassed;

        GameStats.Clear();

        clickedTiles = new List<Tile>();
        matches = new List<Match>();

        OnMatchDone = new UnityEvent();
        OnMatchButtonPressed = new UnityEvent();
        OnInvalidMatch = new InvalidMatchEvent();
        OnValidMatches = new UnityEvent();
        OnHalfTime = new UnityEvent();

        UpdateMatchColor();

        canvasRes = canvas.referenceResolution;

        // Places hearts below the bottom edge: half the reference height plus half the heart
        // height. With a 1080 tall canvas and a 100 tall heart this is -590.
        heartStartY = -(canvasRes.y + heart.GetComponent<RectTransform>().sizeDelta.y) / 2f;
        // Fifteen hearts are created once here and reused for every celebration instead of
        // instantiating per round.
        hearts = new RectTransform[15];

        for (int i = 0; i < hearts.Length; i++)
        {
            GameObject h = Instantiate(heart, canvas.transform);
            hearts[i] = h.GetComponent<RectTransform>();
            HideHeart(hearts[i]);
        }
    }

    /// <summary>
    /// The tile and timer events are static, so handlers must be removed here or a destroyed
    /// manager would keep receiving them after a scene reload.
    /// </summary>
    private void OnDestroy()
    {
        Tile.OnClicked -= OnTileClicked;
        Tile.OnDialogClicked -= OnTileDialogClicked;
        Timer.OnFinished -= OnTimeFinished;
        Timer.OnHalfTimePassed -= OnHalfTimePassed;
    }

    private void UpdateMatchColor()
    {
        do
        {
            matchColor = matchColors.GetRandomColor();
        } while (ColorUsed(matchColor, false) && matchColors.Colors.Length > matches.Count);
    }

    private Color RandomMissMatchColor()
    {
        Color c;
        do
        {
            c = missMatchColors.GetRandomColor();
        } while (ColorUsed(c, true) && missMatchColors.Colors.Length > matches.Count);

        return c;
    }

    private void Start()
    {
        timer.SetupTimer(gameStartTime);
        timeOut.SetActive(false);
    }

    // Los monboretes son las piezas del juego, se encuentran por todo el tablero
    // si uno es clickado envia los datos a este metodo para poder tratarlos
    public void OnTileClicked(Tile tile)
    {
        if (tile.Matched)
        {
            return;
        }

        fxsManager.Play("Click_Carita_" + (tileSoundIndex + 1));
        // Cycles 0, 1, 2 so the clip names run Click_Carita_1 to Click_Carita_3 and then repeat;
        // SwitchBoard resets it to 0 for each new board.
        tileSoundIndex = (tileSoundIndex + 1) % 3;

        // Si el pedazo que se uso ya esta dentro de la lista quiere decir que se quiere anular de las seleccionadas
        // pasado a su estado inicial en cuanto a sus colores y opacidad
        if (clickedTiles.Contains(tile))
        {
            clickedTiles.Remove(tile);
            tile.Highlight(Tile.TileDefaultColor);
        }
        else
        {
            clickedTiles.Add(tile);
            tile.Highlight(matchColor);
        }

        // A group closes as soon as a second tile is picked, so every match built here has exactly
        // two tiles; clearing the list before UpdateMatchColor keeps the new color choice separate
        // from the finished group.
        if (clickedTiles.Count > 1)
        {
            foreach(Tile t in clickedTiles)
            {
                t.SetMatched();
            }

            matches.Add(new Match(clickedTiles, matchColor, RandomMissMatchColor()));
            clickedTiles.Clear();
            UpdateMatchColor();

            OnMatchDone.Invoke();
        }
    }

    private void OnTileDialogClicked(Tile tile)
    {
        SetMessageKey(tile.MissMatchReason);
    }

    private bool ColorUsed(Color c, bool compareMissMatchColor)
    {
        foreach(Match m in matches)
        {
            if (compareMissMatchColor && m.MissMatchColor == c)
            {
                return true;
            }

            if (m.MatchColor == c)
            {
                return true;
            }
        }

        // Si el color no a sido usado anteriormente se retorna false, que significa que no se encontro
        return false;
    }

    // Se dispara el evento de cuando el tiempo del juego se termina
    // Hace sonar la alarma, detiene la musica y el Timer y muestra el aviso de tiempo agotado
    private void OnTimeFinished()
    {
        fxsManager.PauseBGM();
        fxsManager.Play("TimeUp");

        timer.IsRunning = false;
        timeOut.SetActive(true);

        StartCoroutine(EndGameCoroutine());
    }

    private void OnHalfTimePassed()
    {
        OnHalfTime.Invoke();
    }

    // Corrutina que espera a que termine el sonido de TimeUp
    // y pasa a la escena de Result o Resultado
    private IEnumerator EndGameCoroutine()
    {
        // Waits for the TimeUp clip to end so the scene load does not cut it off.
        yield return new WaitUntil(() => fxsManager.IsPlaying() == false);
        SceneManager.LoadScene("Results");
    }

    public void OnTutorialMessageClicked()
    {
        timer.IsRunning = true;
    }

    // Se dispara cuando se pulsa el boton de match
    public void OnMatchClicked()
    {
        fxsManager.Play("Click_botón_de_Match");
        MatchValidation();
    }

    private IEnumerator HeartsCoroutine()
    {
        ShowHearts();
        yield return new WaitForSeconds(1.5f);
        StopHearts();
    }
    // Cuando un match es correcto se ejecuta el evento
    // Donde hace volar un corazon en la toda la escena
    // en random de posiciones y hace sonar un sonido
    private void ShowHearts()
    {
        // Musica que suena cuando los corazones pasan volando.
        Invoke("HeartsSound", 0.6f);

        foreach(RectTransform heartRT in hearts)
        {
            // Random.value is in [0, 1], so a heart can be scaled down to nothing.
            heartRT.localScale = Vector3.one * Random.value;
            HideHeart(heartRT);
            heartRT.GetComponent<FloatingHeart>().Move();
        }
    }

    private void HeartsSound() 
    {
        fxsManager.Play("Corazones_voladores_batman");
    }

    private void HideHeart(RectTransform heartRT)
    {
        heartRT.anchoredPosition = new Vector2(Random.Range(-.5f, .5f) * canvasRes.x, heartStartY);
    }

    private void StopHearts()
    {
        foreach (RectTransform heartRT in hearts)
        {
            heartRT.GetComponent<FloatingHeart>().Stop();
        }
    }

    // Cambiar el tablero de fichas
    private IEnumerator SwitchBoard(BoardSize size, int[] characters)
    {
        float duration = .2f;

        matchMessage.Clear();
        board.ClearDialogs();

        board.Hide(duration);

        // Old tiles stay until the hide animation of the same duration finishes, then the board is
        // rebuilt.
        yield return new WaitForSeconds(duration);

        tileSoundIndex = 0;
        board.Clear();
        board.CreateBoard(size, characters);
    }

    // Several new boards methods
    // Generar un nuevo tablero
    public void NewBoard()
    {
        // Random.Range with ints excludes the upper bound, so rows and columns are each 2, 3 or 4.
        int rows = Random.Range(2, 5);
        int columns = Random.Range(2, 5);

        NewBoard(rows, columns);
    }

    public void NewBoard(int rows, int columns)
    {
        BoardSize size = new BoardSize(rows, columns);

        // Hearts only fly when at least one match was made this round.
        if (matches.Count > 0)
        {
            StartCoroutine(HeartsCoroutine());
        }

        StartCoroutine(SwitchBoard(size, null));
    }

    public void LoadLevel(FixedLevelSO level)
    {
        StartCoroutine(SwitchBoard(level.size, level.characters));
    }

    // Pausar el Timer
    public void PauseTimer()
    {
        timer.IsRunning = false;
    }

    // Resumir el Timer
    public void ResumeTimer()
    {
        timer.IsRunning = true;
    }

    // Activa el cambio de tablero y los mensajes tras validar los matches
    public void HandleGame()
    {
        handleBoardSwitching = true;
        handleMessages = true;
    }

    // Comprueba si los matches realizados son correctos
    private void MatchValidation()
    {
        OnMatchButtonPressed.Invoke();
        bool valid = true;

        // A lone selected tile cannot form a group, so it is unmarked and dropped before
        // validation.
        if (clickedTiles.Count == 1)
        {
            // Desmarcar la ficha si deja de estar seleccionada
            clickedTiles[0].Highlight(Tile.TileDefaultColor);
            clickedTiles.Clear();
        }

        List<Match> invalidMatches = new List<Match>();
        List<string> objectMessages = new List<string>();

        foreach(Match m in matches)
        {
            // Every match is highlighted first; only valid ones are unhighlighted, leaving invalid
            // ones marked.
            m.Highlight(true);

            InvalidMatchReason reason = m.Validate(validMatches);

            if (reason == InvalidMatchReason.None)
            {
                m.Highlight(false);
            }
            else
            {
                valid = false;

                invalidMatches.Add(m);
                m.Invalidate();

                if (reason == InvalidMatchReason.Object)
                {
                    objectMessages.Add(charactersInfo.GetObjectText(m.GetObjectSprite()));
                }
                else if (reason == InvalidMatchReason.Incompatible)
                {
                    m.SetReason(missMatchTexts.GetRandomPair());
                }
                OnInvalidMatch.Invoke(reason);
            }
        }

        // Messages and board switching stay off until HandleGame enables them.
        if (handleMessages)
        {
            string message = string.Empty;

            if (objectMessages.Count > 0)
            {
                message = objectMessages[0];
            }

            // Starts at 1 because the first message was taken above, joining all with line breaks.
            for (int i = 1; i < objectMessages.Count; i++)
            {
                message += "\n" + objectMessages[i];
            }

            SetMessageText(message);
        }

        clickedTiles.Clear();

        // A round counts only when every match is valid; one invalid match blocks the new board
        // and all points.
        if (valid)
        {
            if (handleBoardSwitching)
            {
                // NewBoard is called before matches is cleared, since it checks matches.Count to
                // decide on hearts.
                NewBoard();

                // Puntos del juego
                foreach (Match m in matches)
                {
                    // Validates a second time to count points; at this point every match already
                    // passed.
                    if (m.Validate(validMatches) == InvalidMatchReason.None)
                    {
                        // Creación y llamado de método para puntos
                        if (m.Tiles.Length == 2)
                        {
                            GameStats.Increment(m.Tiles[0].AdultType, m.Tiles[1].AdultType);
                        }
                        else if (m.Tiles.Length > 2)
                        {
                            GameStats.Increment();
                        }
                    }
                }
            }

            OnValidMatches.Invoke();
            matches.Clear();
        }
        else
        {
            fxsManager.Play("SoundFX_No_Match");

            // Only invalid matches are removed, so valid ones stay and are checked again on the
            // next press.
            foreach(Match im in invalidMatches)
            {
                matches.Remove(im);
            }

            invalidMatches.Clear();
        }
    }

    // Colocar el mensaje al final del match
    public void SetMessageKey(string key)
    {
        // Null or empty keys are replaced so ChangeKey always gets a key.
        if (string.IsNullOrEmpty(key))
        {
            key = "EmptyString";
        }

        matchMessage.ChangeKey(key);
    }

    public void SetMessageText(string text)
    {
        matchMessage.GetComponent<Text>().text = text;
    }

}
