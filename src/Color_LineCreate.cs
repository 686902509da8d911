/*
 * Link between two neighbouring player slots: the trigger collects the slots, and coroutines
 * animate the line sprites one fill step per frame. While the game is not playing,
 * E_UnPlayLineCheck shows a neutral line, colored halves and a grade preview for the pair's
 * colors. Once play starts with two live players, E_PlayLineCreateColor fills the halves and keeps
 * spawning soldiers at an interval derived from the players' cooldowns and the grade. The
 * coroutines restart each other in a cycle, and the fill methods return 0 when empty, 1 when full
 * and 3 otherwise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Color_LineCreate : MonoBehaviour
{
    public PlayerSlot[] _ps;
    public UISprite LineUpSprite, LineDownSprite, UnPlayLineSprite, UnNormalLine, CircleUp, CircleDown;
    public GameObject CircleObj;
    //라인 컬러 생성 속도
    public float CreateTime = 0f;
    public bool isLineActive = false;
    public AudioSource _audiosource;
    /// <summary>
    /// Disabled once two slots are collected, so no further slots join the link.
    /// </summary>
    BoxCollider2D _box;
    public UILabel numberLabel;
   public  ColorGrade m_ColorGrade;
    /// <summary>
    /// A value of 0 orders the pair by y; any other value orders it by x.
    /// </summary>
    public int direction = 0;
    /// <summary>
    /// Set by DoubleDamageSetting while not playing when both colors match. It keeps the neutral
    /// line shown and makes UnPlayLineNormalCreate(0) refill rather than drain.
    /// </summary>
    bool sameColor = false;
    /// <summary>
    /// Soldiers spawned by this link; DeadSoldier removes them one at a time and AllDeadColor
    /// resets them all.
    /// </summary>
    public List<SoldierColor> mySoldier = new List<SoldierColor>();
    /// <summary>
    /// Slots in range, with index 0 the upper or right one once two are present; most methods read
    /// indexes 0 and 1 and so expect two entries.
    /// </summary>
    public List<PlayerSlot> ClosePlayerSlot = new List<PlayerSlot>();
    void Awake()
    {
        _audiosource = GetComponent<AudioSource>();
        _box = GetComponent<BoxCollider2D>();
        numberLabel = GetComponentInChildren<UILabel>();
        // The grade marker starts hidden and is shown only by DoubleDamageSetting while not
        // playing.
        m_ColorGrade = GetComponentInChildren<ColorGrade>();
        if (m_ColorGrade != null)
        {
            m_ColorGrade.gameObject.SetActive(false);
        }
    }
    void Start() {
        LineCheckActive();
        
        if (numberLabel != null) {
            numberLabel.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Restarts the idle cycle; soldiers are reset first so none outlive the stopped coroutines.
    /// </summary>
    public void Reset() {
        StopAllCoroutines();
        AllDeadColor();
        LineCheckActive();

    }
    void LineCheckActive() {
        StartCoroutine(E_UnPlayLineCheck());
    }
    /// <summary>
    /// Same as Reset, but the colored lines are emptied first through E_HomeCancel.
    /// </summary>
    public	void HomeCancel() {
        StopAllCoroutines();
        AllDeadColor();
        StartCoroutine(E_HomeCancel());
    }
	/// <summary>
	/// 홈으로 다시 초기화하는 코루틴
	/// </summary>
	/// <returns>The home cancle.</returns>
	IEnumerator E_HomeCancel() {
		CircleObj.SetActive(false);
		// With the fill just set to 0, the first UnPlayLineCreate(1) returns 3, so this loop runs
		// once without yielding and the idle loop starts in the same frame.
		bool isOffWait = false;
		LineUpSprite.fillAmount = 0f;
		LineDownSprite.fillAmount=0f;
		while (isOffWait.Equals(false)) {
			
			if (UnPlayLineCreate(1) == 1) {
				yield return null;
			}
			isOffWait = true;

		}
		LineCheckActive();
	}
	/// <summary>
	/// 게임 중지 했을경우 작동되는 코루틴 대기상태로 계속 돈다
	/// </summary>
	/// <returns>The un play line check.</returns>
	private IEnumerator E_UnPlayLineCheck()
    {
        bool ColorLineSetting = false;
        CircleObj.SetActive(false);


        // First fills the neutral line to full, one step per frame.
        while (UnPlayLineNormalCreate(1) != 1)
        {
            yield return null;
        }

        while (Singleton<GameManager>.Instance.isPlay.Equals(false))
        {
            // With two live players the colored halves grow toward full; otherwise they shrink
            // back. This loop only idles and ends when play starts.
            if (PlayerslotCheck())
            {

                if (UnPlayLineCreate(1) == 1)
                {
                    yield return null;
                }
            }
            else {

                if (UnPlayLineCreate(0) == 0)
                {
                    yield return null;
                }    
                yield return null;
            }
                
            yield return null;
        }
        // Cleared so that the UnPlayLineNormalCreate(0) calls below drain the neutral line instead
        // of refilling it.
        sameColor = false;

        // Play has started, so the colored halves are emptied before choosing the next step.
        while (UnPlayLineCreate(0) != 0)
        {
            yield return null;
        }
        //2명이 마지막 일때만 활성화한다 카운트가 2명일때 
        if (!PlayerslotCheck()) {
            // With fewer than two live players, the neutral line drains, this round is waited out,
            // and the idle loop starts again.
            while (UnPlayLineNormalCreate(0) != 0)
            {
                yield return null;
            }
            while (Singleton<GameManager>.Instance.isPlay.Equals(true))
            {
                yield return null;
            }
            StartCoroutine(E_UnPlayLineCheck());
        }
        else
        {
            // The timer is reset and the circle hidden before the play coroutine computes a new
            // CreateTime.
            CreateTime = 0;
            CircleObj.SetActive(false);
            while (UnPlayLineNormalCreate(0) != 0)
            {
                yield return null;
            }
            // Checked again because a player can die while the neutral line drains.
            if (PlayerslotCheck())
            {

                StartCoroutine(E_PlayLineCreateColor());

            }
            else {

                UnNormalLine.gameObject.SetActive(false);
            }
        }
    }
    private IEnumerator E_PlayLineCreateColor() {
        float rateTime = 0f;
        bool ColorLineSetting = false;
       
        // PlayerslotCheck having passed guarantees at least two slots here, so indexes 0 and 1
        // exist.
        Color _upColor = Shared.GetColor(ClosePlayerSlot[0].GetPlayer().myColor);
        Color _downColor = Shared.GetColor(ClosePlayerSlot[1].GetPlayer().myColor);


        LineUpSprite.color = _upColor;
        LineDownSprite.color = _downColor;
        CircleUp.color = _upColor;
        CircleDown.color = _downColor;
        GameManager.BulletColor[] DoubleColor = new GameManager.BulletColor[] { ClosePlayerSlot[0].GetPlayer().myColor, ClosePlayerSlot[1].GetPlayer().myColor };
        
        // The grade is 0 if either player is dead or both colors match; otherwise it is 1, 3 or 5.
        int doubleActive = DoubleDamageSetting(ClosePlayerSlot);
        float totalCoolTime = 0;

        // Only live players add their cooldown.
        for (int j = 0; j < ClosePlayerSlot.Count; j++) {
            if (ClosePlayerSlot[j].GetPlayer().isLive) {
                totalCoolTime += Singleton<GameManager>.Instance.Battle_Action.ColorCoolTime(ClosePlayerSlot[j].GetPlayer().myColor);
            }
        }


        // The spawn interval is half the summed cooldowns, then raised and clamped per grade. For
        // example, cooldowns 1.5 and 2.5 give 2, which becomes 4 for grade 1, 6 for grade 3 and 8
        // for grade 5. Every clamp floor is at least 2, so the division at spawn time never uses
        // zero.
        CreateTime = (totalCoolTime / 2);

        if (doubleActive == 1) {
            CreateTime = Mathf.Clamp(CreateTime +2f,2f,4f);
        }
        else if (doubleActive == 3)
        {
            CreateTime = Mathf.Clamp(CreateTime + 4f, 4f, 6f);
        }
        else if (doubleActive == 5) {
            CreateTime = Mathf.Clamp(CreateTime + 6f, 6f, 8f);
        }
       
		// Grade 0 spawns nothing: soldiers are cleared, the halves drain, and the coroutine waits
		// for play to stop before returning to the idle loop.
		if (doubleActive == 0)
		{
            CircleObj.SetActive(false);
			AllDeadColor();
                
			while (PlayLineCreate(0) != 0)
			{
                
				yield return null;
			}
			while (Singleton<GameManager>.Instance.isPlay.Equals(true))
			{
				yield return null;
			}
			StartCoroutine(E_UnPlayLineCheck());
		}
		else
		{
			// The halves grow one step per frame, and the circle appears once they are full.
			while (ColorLineSetting.Equals(false))
			{
				yield return null;
				if (PlayLineCreate(1) == 1)
				{
					ColorLineSetting = true;
                    CircleObj.SetActive(true);
				}
			}


			// Runs while at least two linked players are alive.
			while (PlayerslotCheck().Equals(true))
			{

                //라인이 활성화 되어있을때만 켜지도 플레이가 멈췄을때는 모든걸 종료한다
				if (!Singleton<GameManager>.Instance.isPlay)
				{
					// When play stops, soldiers are cleared at once and the halves drain over the
					// following frames. Once drained, the idle loop starts and the break leaves;
					// isPlay is then false, so the block after this loop does nothing.
					AllDeadColor();
					if (PlayLineCreate(0) == 0) {
                        StartCoroutine(E_UnPlayLineCheck());
                        break;
					}
				}
                else{
                    // Over each interval the circle grows from scale 0 to 2.4 and turns up to 183
                    // degrees, then snaps back to scale 1 when a soldier spawns. For example,
                    // CreateTime 4 and rateTime 2 give scale 1.2 and -91.5 degrees.
                    rateTime += Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed;
                    float SizeUp = (rateTime / CreateTime)*2.4f;
                    float RoteUp = (rateTime / CreateTime) * 183;
                    
                    Quaternion rot = Quaternion.Euler(0, 0, -RoteUp);
                    CircleObj.transform.localScale = new Vector2(SizeUp, SizeUp);
                    CircleObj.transform.localRotation = rot;
                    
					if (CreateTime <= rateTime)
					{
                        CircleObj.transform.localScale = new Vector2(1, 1);
						CreateChildColor(DoubleColor);
						// The timer restarts from 0, dropping any overshoot past CreateTime.
						rateTime = 0;
						Singleton<GameManager>.Instance.SoundManager.EffectSound(_audiosource, Singleton<GameManager>.Instance.SoundManager.doubleUnit,0.4f);
                       
						//시간이 지나면 색을 생성 해준다.
					}

				}
				yield return null;
              
			}
			//2명이 마지막 일때만 활성화한다 카운트가 2명일때 
			if (Singleton<GameManager>.Instance.isPlay)
			{
                // A linked player died during play, so the link clears, drains and goes idle.
                CircleObj.SetActive(false);
				AllDeadColor();
				while (PlayLineCreate(0) != 0)
				{

					yield return null;
				}
				StartCoroutine(E_UnPlayLineCheck());
			}
		}
    }

    public void CreateChildColor(GameManager.BulletColor[] _DoubleColor) {
        
        // The effect and the soldier both come from pools and are placed at the link's position.
        GameObject doubleUnit = Singleton<GameManager>.Instance.pool_bundle.Get_DoubleUnit();
        doubleUnit.transform.position = transform.position;
        doubleUnit.transform.localScale = new Vector3(1, 1, 1);
        UI2DSprite _sprite = doubleUnit.GetComponent<UI2DSprite>();
        _sprite.width = 50;
        _sprite.height = 50;
        Vector3 _pos;
        GameObject soldierObj = Singleton<GameManager>.Instance.pool_bundle.GetSoldierColor();
        float randomX = UnityEngine.Random.Range(transform.position.x - 0.05f, transform.position.x + 0.05f);
        float randomY = UnityEngine.Random.Range(transform.position.y - 0.05f, transform.position.y + 0.05f);
        _pos = new Vector3(randomX, randomY, 0);
        soldierObj.transform.position = transform.position;
        soldierObj.transform.localScale = new Vector3(1, 1, 1);
        SoldierColor soldier = soldierObj.GetComponent<SoldierColor>();
        int redCount = 0;
        int yellowCount = 0;
        int blueCount = 0;
        int greenCount=0;
        // Counts are kept per color in the order red, yellow, blue, green, and none is skipped.
        // For example, red and blue slots give {1, 0, 1, 0}.
        int[] ColorCheck = new int[4] { 0,0,0,0 };
        for (int x = 0; x < ClosePlayerSlot.Count; x++) {
            if (ClosePlayerSlot[x].GetPlayer().myColor != GameManager.BulletColor.none) {
                switch (ClosePlayerSlot[x].GetPlayer().myColor) {
                    case GameManager.BulletColor.red:
                        redCount++;
                        ColorCheck[0]++;
                        break;
                    case GameManager.BulletColor.yellow:
                        yellowCount++;
                        ColorCheck[1]++;
                        break;
                    case GameManager.BulletColor.blue:
                        blueCount++;
                    ColorCheck[2]++;
                        break;
                    case GameManager.BulletColor.green:
                        greenCount++;
                        ColorCheck[3]++;
                        break;
                }
            }
        }
        // The soldier is given this link and tracked in mySoldier until DeadSoldier or
        // AllDeadColor.
        soldier.color_Line = this;
        soldier.SetColor(_DoubleColor,ColorCheck);
        mySoldier.Add(soldier);
    }
	/// <summary>
	/// 플레이어 슬롯이 모두 활성화 되어있는지 체크한다.
	/// </summary>
	/// <returns><c>true</c>, if slotcheck was playered, <c>false</c> otherwise.</returns>
	private bool PlayerslotCheck() {
        bool isReturn = false;

        int ActiveCount = 0;
        for (int i = 0; i < ClosePlayerSlot.Count; i++)
        {
			// A slot whose GetPlayer call throws counts as not live.
			try
			{
				if (ClosePlayerSlot[i].GetPlayer().isLive)
				{
					ActiveCount++;
				}
			}
			catch
			{
				isReturn = false;
			}
        }
        // True once at least two slots hold live players.
        if (ActiveCount >= 2)
        {
           
            isReturn = true;
			return isReturn;
		}
        return  isReturn;
    }
    /// <summary>
    /// Reset is applied even when the soldier was not in the list.
    /// </summary>
    public void DeadSoldier(SoldierColor soldier) {
        if (mySoldier.Contains(soldier)) {
            mySoldier.Remove(soldier);
        }
        soldier.Reset();
    }
    /// <summary>
    /// Resets every tracked soldier, then empties the list.
    /// </summary>
    private void AllDeadColor() {
        foreach (SoldierColor soldier in mySoldier)
        {
            soldier.Reset();
        }
        mySoldier.Clear();
    }
    //라인 생성중
    public int PlayLineCreate(int type) {

        // A return of 3 means still moving. Only LineUpSprite is tested, and LineDownSprite moves
        // in step with it.
        int return_state = 3;
     
        // The neutral line is hidden whenever the play line animates.
        UnNormalLine.gameObject.SetActive(false);
        if (type == 0)
        {
            if (LineUpSprite.fillAmount <= 0)
            {
                LineUpSprite.fillAmount = 0;
                LineDownSprite.fillAmount = 0;
                return_state = 0;
            }
            // Each step is the scaled frame time, so at GameSpeed 1 a full fill or drain takes
            // about one second.
            LineUpSprite.fillAmount -= Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed;
            LineDownSprite.fillAmount -= Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed;
        }
        else
        {
            if (LineUpSprite.fillAmount >= 1)
            {
                LineUpSprite.fillAmount = 1;
                LineDownSprite.fillAmount = 1;
              
                return_state = 1;

            }
            LineUpSprite.fillAmount += Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed;
            LineDownSprite.fillAmount += Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed;
        }
        return return_state;
    }
	/// <summary>
	/// 플레이가 멈췄을때나 라인이 없을때 플레이는 상태가 활성화 되어있음
	/// </summary>
	/// <returns>The play line create.</returns>
	/// <param name="type">Type.</param>
	public int UnPlayLineCreate(int type) {
        int return_state = 3;
        // Does nothing and returns 3 when no slot is in range.
        if (ClosePlayerSlot.Count > 0)
        {

            // When either half's color no longer matches its player, the halves are recolored and
            // DoubleDamageSetting reruns to refresh the grade preview and sameColor; its result is
            // unused here.
            if (type == 1)
            {
                Color _upColor = Shared.GetColor(ClosePlayerSlot[0].GetPlayer().myColor);
                Color _downColor = Shared.GetColor(ClosePlayerSlot[1].GetPlayer().myColor);
                if (LineUpSprite.color != _upColor || LineDownSprite.color != _downColor)
                {
                    LineUpSprite.color = _upColor;
                    LineDownSprite.color = _downColor;
                    
                    int ActiveColor =  DoubleDamageSetting(ClosePlayerSlot);

                }

            }

            if (type == 0)
            {
                if (LineUpSprite.fillAmount <= 0)
                {
                    LineUpSprite.fillAmount = 0;
                    LineDownSprite.fillAmount = 0;
                    return_state = 0;
                }
                LineUpSprite.fillAmount -= Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed;
                LineDownSprite.fillAmount -= Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed;
            	// The drain step keeps the neutral line visible.
            	UnNormalLine.gameObject.SetActive(true);
            }
            else
            {
                if (LineUpSprite.fillAmount >= 1)
                {
                    LineUpSprite.fillAmount = 1;
                    LineDownSprite.fillAmount = 1;
                    return_state = 1;
                }
                LineUpSprite.fillAmount += Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed;
                LineDownSprite.fillAmount += Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed;
                // While growing out of play, the neutral line stays visible only for a same-color
                // pair.
                if (!Singleton<GameManager>.Instance.isPlay)
                {
                    if (sameColor)
                    {
                        UnNormalLine.gameObject.SetActive(true);
                    }
                    else {
                        UnNormalLine.gameObject.SetActive(false);
                    }
                }
                else {
                    UnNormalLine.gameObject.SetActive(false);
                }
            }
        }
        return return_state;
    }
    public int UnPlayLineNormalCreate(int type) {
        int return_state = 3;
        // The neutral line is visible only while not playing.
        if (Singleton<GameManager>.Instance.isPlay)
        {
            UnNormalLine.gameObject.SetActive(false);
        }
        else {

            UnNormalLine.gameObject.SetActive(true);
        }

        if (type == 0)
        {
            if (UnNormalLine.fillAmount <= 0)
            {
                UnNormalLine.fillAmount = 0;
                return_state = 0;

            }
            // For a same-color pair the drain call refills instead, so it returns 0 only if the
            // line was already empty.
            if (!sameColor)
            {
                UnNormalLine.fillAmount -= Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed;
            }
            else {
                UnNormalLine.fillAmount += Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed;
            }
        }
        else
        {
            if (UnNormalLine.fillAmount >= 1)
            {
                UnNormalLine.fillAmount = 1;
                return_state = 1;
                // Each call that finds the line full starts another one-second check.
                StartCoroutine(E_ClosePlayerDoubleView());
            }
            UnNormalLine.fillAmount += Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed;
        }
        return return_state;
    }

    /// <summary>
    /// After one second of Unity time (not GameSpeed), refreshes the grade preview if the colored
    /// halves are full.
    /// </summary>
    private IEnumerator E_ClosePlayerDoubleView()
    {
        //색체크
        yield return new WaitForSeconds(1f);
        if (ClosePlayerSlot.Count > 0)
        {
            if (LineUpSprite.fillAmount >= 1f)
            {
                int ActiveColor = DoubleDamageSetting(ClosePlayerSlot);

            }
        }
    }
    /// <summary>
    /// Requires at least two slots. Returns 0 and hides the marker if any linked player is dead;
    /// otherwise it grades the first two colors.
    /// </summary>
    public int DoubleDamageSetting(List<PlayerSlot> _playerslot) {
        //공격력 더블이 활성화 될경우 인트값을 돌려줌
        for (int i = 0; i < _playerslot.Count; i++) {
            if (_playerslot[i].GetPlayer().isLive.Equals(false))
            {
                m_ColorGrade.gameObject.SetActive(false);
                return 0;
            }
        }
        int grade = 0;
        GameManager.BulletColor firstColor = _playerslot[0].GetPlayer().myColor;
        GameManager.BulletColor secondColor = _playerslot[1].GetPlayer().myColor;

        // The grade table is symmetric. Matching colors give 0, red-green and yellow-blue give 1,
        // red-yellow and blue-green give 3, and red-blue and yellow-green give 5; a none color
        // leaves 0.
        if (firstColor == secondColor)
        {
            grade = 0;
        }
        else {

            switch (firstColor)
            {
                case GameManager.BulletColor.red:
                    if (secondColor == GameManager.BulletColor.red)
                    {
                        grade = 0;
                    }
                    if (secondColor == GameManager.BulletColor.yellow)
                    {
                        grade = 3;
                    }
                    if (secondColor == GameManager.BulletColor.green)
                    {
                        grade = 1;
                    }
                    if (secondColor == GameManager.BulletColor.blue)
                    {
                        grade = 5;
                    }

                        
                    break;
                case GameManager.BulletColor.yellow:
                    if (secondColor == GameManager.BulletColor.red)
                    {
                        grade = 3;
                    }
                    if (secondColor == GameManager.BulletColor.yellow)
                    {
                        grade = 0;
                    }
                    if (secondColor == GameManager.BulletColor.green)
                    {
                        grade = 5;
                    }
                    if (secondColor == GameManager.BulletColor.blue)
                    {
                        grade = 1;
                    }
                    break;
                case GameManager.BulletColor.blue:
                    if (secondColor == GameManager.BulletColor.red)
                    {
                        grade = 5;
                    }
                    if (secondColor == GameManager.BulletColor.yellow)
                    {
                        grade = 1;
                    }
                    if (secondColor == GameManager.BulletColor.green)
                    {
                        grade = 3;
                    }
                    if (secondColor == GameManager.BulletColor.blue)
                    {
                        grade = 0;
                    }

                    break;
                case GameManager.BulletColor.green:

                    if (secondColor == GameManager.BulletColor.red)
                    {
                        grade = 1;
                    }
                    if (secondColor == GameManager.BulletColor.yellow)
                    {
                        grade = 5;
                    }
                    if (secondColor == GameManager.BulletColor.green)
                    {
                        grade = 0;
                    }
                    if (secondColor == GameManager.BulletColor.blue)
                    {
                        grade = 3;
                    }

                    break;
                default:
                    break;
            }
        }
        // During play the marker is always hidden; the preview and the sameColor flag change only
        // while not playing.
        if (Singleton<GameManager>.Instance.isPlay)
        {
            if (m_ColorGrade != null)
            {
                m_ColorGrade.gameObject.SetActive(false);
            }
        }
        else {
            if (!Singleton<GameManager>.Instance.isPlay && m_ColorGrade != null)
            {
                m_ColorGrade.gameObject.SetActive(true);
                // The marker is drawn 0.03 above the link.
                Vector2 pos = transform.position;
                pos.y += 0.03f;
                m_ColorGrade.transform.position = pos;
                if (grade == 3)
                {
                    LineUpSprite.gameObject.SetActive(true);
                    LineDownSprite.gameObject.SetActive(true);
                    sameColor = false;
                    m_ColorGrade.ColorOn(3);
                }
                else if (grade == 5)
                {
                    LineUpSprite.gameObject.SetActive(true);
                    LineDownSprite.gameObject.SetActive(true);
                    sameColor = false;
                    m_ColorGrade.ColorOn(5);
                }
                else if (grade == 1)
                {
                    LineUpSprite.gameObject.SetActive(true);
                    LineDownSprite.gameObject.SetActive(true);
                    sameColor = false;
                    m_ColorGrade.ColorOn(1);
                }
                else {
                    // Grade 0 hides both colored halves and sets sameColor, which keeps the
                    // neutral line on.
                    LineUpSprite.gameObject.SetActive(false);
                    LineDownSprite.gameObject.SetActive(false);
                    sameColor = true;
                    m_ColorGrade.ColorOn(0);
                }
            }
        }

        return grade;
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<PlayerSlot>())
        {
            PlayerSlot p = other.GetComponent<PlayerSlot>();
            // Each slot joins only once.
            if (!ClosePlayerSlot.Contains(p)) {
                ClosePlayerSlot.Add(p);
                if (ClosePlayerSlot.Count > 1)
                {
                    if (direction == 0)
                    {
                        // Swaps so that index 0 is the higher slot, or the slot further right when
                        // direction is nonzero.
                        if (ClosePlayerSlot[0].transform.position.y < ClosePlayerSlot[1].transform.position.y)
                        {
                            //위치를 재조절 한다 y 가 0의 축이 더 크도록
                            PlayerSlot _p = ClosePlayerSlot[1];
                            ClosePlayerSlot[1] = ClosePlayerSlot[0];
                            ClosePlayerSlot[0] = _p;
                        }
                    }
                    else {
                        if (ClosePlayerSlot[0].transform.position.x < ClosePlayerSlot[1].transform.position.x)
                        {
                            //위치를 재조절 한다 x가 0의 축이 더 크도록
                            PlayerSlot _p = ClosePlayerSlot[1];
                            ClosePlayerSlot[1] = ClosePlayerSlot[0];
                            ClosePlayerSlot[0] = _p;
                        }

                    }
        
                    // Disabling the box stops further trigger events, so the list stays at two.
                    _box.enabled = false;
                }
            }
            
        }
    }
}
