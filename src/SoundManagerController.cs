/*
 * Plays background music and sound effects and keeps their enabled flags in step with SaveManager.
 * Music uses one spawned AudioSource, which is stopped and destroyed before the next track starts.
 * The last requested map style or menu track is remembered even while music is off, so turning
 * music on replays it. Each effect spawns a SoundFxBehaviour that is added to StoredSounds, and
 * the pause and sounds-enabled toggles walk that list.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManagerController : Singleton<SoundManagerController>
{
	public enum MenuType
	{
		MainMenu,
		EndGame
	}

	public enum FxType
	{
		Blade,
		Click,
		Death,
		Landing,
		Metal,
		PickUpCoins,
		PickUpManga,
		Slide
	}

	public bool SoundsEnabled = true;
	public bool MusicEnabled = true;

	[Header("Styles Background Music")]
	public AudioClip MangaBackgroundMusic;
	public AudioClip NarutoBackgroundMusic;
	public AudioClip ChibiBackgroundMusic;
	public AudioClip SkullGirlsBackgroundMusic;
	public AudioClip ShoujoBackgroundMusic;
	public AudioClip PixelBackgroundMusic;

	[Header("Menus Background Music")]
	public AudioClip MainMenuBackgroundMusic;
	public AudioClip EndGameBackgroundMusic;

	[Header("Fx")]
	public AudioClip BladeFx;
	public AudioClip Blade1Fx;
	public AudioClip ClickFx;
	public AudioClip DeathFx;
	public AudioClip LandingFx;
	public AudioClip MetalFx;
	public AudioClip PickUpCoinsFx;
	public AudioClip PickUpMangaFx;
	public AudioClip SlideFx;

	private AudioSource _musicAudioSource;
	public List<SoundFxBehaviour> StoredSounds = new List<SoundFxBehaviour>();

	private MapStyle? _currentMapStyleBackgroundMusic;
	private MenuType? _currentMenuTypeBackgroundMusic;

	private void Start()
	{
		// at first check save to see what saved in prefs
		ToggleMusicEnabled(Singleton<SaveManager>.Instance.LoadMusicEnabled());
		// Like the music toggle above, this saves the loaded value straight back and applies it at
		// once; false pauses any stored effects.
		ToggleSoundsEnabled(Singleton<SaveManager>.Instance.LoadSoundsEnabled());
	}

    public void PlayBackgroundMusic(MapStyle style)
    {
        // Recorded before the enabled check so that ToggleMusicEnabled(true) can replay this track
        // later.
        ChangeCurrentBackgroundMusic(style);

        if (!MusicEnabled) return;

        // Only one music source exists at a time: the previous one is stopped and its object
        // destroyed.
        if (_musicAudioSource != null)
        {
            StopBackgroundMusic();
        }
        AudioClip clip = null;
        switch (style)
        {
            case MapStyle.Manga:
                clip = MangaBackgroundMusic;
                break;
            case MapStyle.Shoujo:
                clip = ShoujoBackgroundMusic;
                break;
            case MapStyle.Naruto:
                clip = NarutoBackgroundMusic;
                break;
            case MapStyle.Chibi:
                clip = ChibiBackgroundMusic;
                break;
            case MapStyle.SkullGirls:
                clip = SkullGirlsBackgroundMusic;
                break;
            case MapStyle.Pixel:
                clip = PixelBackgroundMusic;
                break;
        }
        _musicAudioSource = HandlePlayMusic(clip);
    }

	public void PlayBackgroundMusic(MenuType menuType)
	{
		ChangeCurrentBackgroundMusic(menuType);

		if (!MusicEnabled) return;

		if (_musicAudioSource != null)
		{
			StopBackgroundMusic();
		}
		AudioClip clip = null;
		switch (menuType)
		{
			case MenuType.MainMenu:
				clip = MainMenuBackgroundMusic;
				break;
			case MenuType.EndGame:
				clip = EndGameBackgroundMusic;
				break;
		}
		_musicAudioSource = HandlePlayMusic(clip);
	}

	public void PlayFx(FxType type)
	{
		if (!SoundsEnabled) return;

		AudioClip clip = null;
		switch (type)
		{
			case FxType.Blade:
				// Random.Range with int arguments excludes the upper bound, so this is 0 or 1 and
				// each blade clip has an even chance.
				bool randomFx = Random.Range(0, 2) == 1;
				clip = randomFx ? BladeFx : Blade1Fx;
				break;
			case FxType.Click:
				clip = ClickFx;
				break;
			case FxType.Death:
				clip = DeathFx;
				break;
			case FxType.Landing:
				clip = LandingFx;
				break;
			case FxType.Metal:
				clip = MetalFx;
				break;
			case FxType.PickUpCoins:
				clip = PickUpCoinsFx;
				break;
			case FxType.PickUpManga:
				clip = PickUpMangaFx;
				break;
			case FxType.Slide:
				clip = SlideFx;
				break;
		}
		HandlePlayFx(clip);
	}

	public void StopBackgroundMusic()
	{
		if (_musicAudioSource == null) return;

		_musicAudioSource.Stop();
		Destroy(_musicAudioSource.gameObject);
	}

	public void PauseAllToggle(bool paused)
	{
		PauseMusicToggle(paused);
		PauseSoundsToggle(paused);
	}

	/// <summary>
	/// Pause keeps the playback position, so UnPause resumes where playback stopped.
	/// </summary>
	public void PauseMusicToggle(bool paused)
	{
		if (_musicAudioSource == null) return;

		if (paused)
		{
			_musicAudioSource.Pause();
		}
		else
		{
			_musicAudioSource.UnPause();
		}
	}

	public void PauseSoundsToggle(bool paused)
	{
		TogglePauseSounds(paused);
	}

	public void ToggleSoundsEnabled(bool enabled)
	{
		SoundsEnabled = enabled;
		Singleton<SaveManager>.Instance.SaveSoundsEnabled(enabled);
		// Disabling also pauses effects already playing, and enabling unpauses them.
		TogglePauseSounds(!enabled);
	}

	public void ToggleMusicEnabled(bool enabled)
	{
		MusicEnabled = enabled;
		Singleton<SaveManager>.Instance.SaveMusicEnabled(enabled);

		// Enabling restarts the remembered track from the beginning through a new source.
		if (enabled)
		{
			PlayCurrentBackgroundMusic();
		}
		else
		{
			StopBackgroundMusic();
		}
	}


	private void TogglePauseSounds(bool paused)
	{
		for (int i = 0; i < StoredSounds.Count; i++)
		{
			StoredSounds[i].PauseToggle(paused);
		}
	}

	/// <summary>
	/// These wrappers pass the default volume and pitch of 1.
	/// </summary>
	private void HandlePlayFx(AudioClip clip)
	{
		PlayFx(clip);
	}

	private AudioSource HandlePlayMusic(AudioClip clip)
	{
		return PlayMusic(clip);
	}

	/// <summary>
	/// Spawns MusicPrefab with this transform, sets clip, volume and pitch, and plays it. The
	/// caller keeps the returned source so StopBackgroundMusic can end it.
	/// </summary>
	private AudioSource PlayMusic(AudioClip clip, float volume = 1, float pitch = 1)
	{
		GameObject musicGo = Singleton<ResourceManager>.Instance.MusicPrefab.Spawn(transform);
		AudioSource source = musicGo.GetComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
		return source;
	}

	private void PlayFx(AudioClip clip, float volume = 1, float pitch = 1)
	{
		GameObject fxGo = Singleton<ResourceManager>.Instance.SoundPrefab.Spawn(transform);
		SoundFxBehaviour sfx = fxGo.GetComponent<SoundFxBehaviour>();
		sfx.SetUp(clip, volume, pitch);
		// Stored so the pause and enable toggles can reach every effect started here.
		StoredSounds.Add(sfx);
	}

	/// <summary>
	/// Each ChangeCurrentBackgroundMusic overload sets one field and clears the other, so whichever
	/// track was requested last is the one replayed.
	/// </summary>
	private void PlayCurrentBackgroundMusic()
	{
		if (_currentMapStyleBackgroundMusic != null)
		{
			PlayBackgroundMusic(_currentMapStyleBackgroundMusic.Value);
		}
		else
		{
			PlayBackgroundMusic(_currentMenuTypeBackgroundMusic.Value);
		}
	}

	private void ChangeCurrentBackgroundMusic(MapStyle mapStyle)
	{
		_currentMenuTypeBackgroundMusic = null;
		_currentMapStyleBackgroundMusic = mapStyle;
	}

	private void ChangeCurrentBackgroundMusic(MenuType menuType)
	{
		_currentMapStyleBackgroundMusic = null;
		_currentMenuTypeBackgroundMusic = menuType;
	}
}
