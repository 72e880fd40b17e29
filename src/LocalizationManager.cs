/*
 * Maps each TextItems value to an English or Russian string, chosen by the device's system
 * language on every call. The enum's ordinal is used directly as an index into two parallel
 * arrays, so the enum members, the engText entries and the ruText entries must stay in the same
 * order, one for one. UI scripts call GetText whenever they fill a text field. Nothing is cached,
 * so the language is read afresh each time.
 */
using UnityEngine;

public static class LocalizationManager
{
	/// <summary>
	/// The order of members is the lookup key. TapToBegin is 0 and Q2S2Text is 48, which makes 49
	/// entries. Inserting a member anywhere but the end shifts every later index and misaligns both
	/// arrays.
	/// </summary>
	public enum TextItems
	{
		TapToBegin,
		Loading,
		Pause,
		Resume,
		Menu,
		Settings,
		MissionsCompleted,
		EnemiesKilled,
		CivilianKilled,
		Status,
		Good,
		Evil,
		Sound,
		Music,
		Wasted,
		PlayerKilled,
		Restart,
		HiddenObjects,
		HiddenObjectsNotice,
		Bonus,
		ArmorPanelText,
		WatchButton,
		NoInternetText,
		NoAdsText,
		ArmorBonusNotice,
		NewMissionsNotice,
		DialogNextButton,
		TipJoystick,
		Q1Name,
		Q1S1Text,
		Q1S1Tip,
		NewMissionNoticeTitle,
		Revive,
		MissionFailedTitle,
		MissionFailedText,
		MissionDeadTitle,
		MissionDeadText,
		MissionComplete,
		RewardVideoOffer,
		QuestZoneBorderWarning,
		Q1S2Tip,
		Q1S3Tip,
		Q1S5Tip,
		Q1S6Tip,
		Q1S7Tip,
		Q2Name,
		Q2S1Text,
		Q2S1Tip,
		Q2S2Text
	}

	/// <summary>
	/// English strings in enum order. C# rejects an initializer whose element count differs from
	/// the declared 49, so a new string also needs a new size. A new enum member without a matching
	/// string makes GetText throw IndexOutOfRangeException. Some entries carry rich-text color
	/// tags, which uGUI renders only on Text components with rich text enabled.
	/// </summary>
	public static readonly string[] engText = new string[49]
	{
		"Tap to begin", "Loading...", "PAUSE", "RESUME", "MENU", "SETTINGS", "Missions completed:", "Enemies killed:", "Civilian killed:", "Status:",
		"Good", "Evil", "Sound", "Music", "WASTED", "You are dead, but you can try again!", "RESTART", "Objects found:", "Hidden objects found:", "BONUS",
		"Watch a <color=orange>short video</color> to get a <color=orange>superhero-armor</color>!", "WATCH AD", "Internet connection required.", "Tired of <color=orange>ads</color>? You can always turn it <color=orange>off</color>!", "ARMOR IS SET!", "New missions are available to you! In order to start the task, move to the marker on the map.", "Next", "Use joystick to move.", "MISSION 1. FORCE TO ORDER", "At night city looks like stinking cesspool. The rabble creeps out into the streets. Someone wants to easy money and someone intent bring to life their perverted fantasy. I met them on one of those nights. The band of scumbags. Their intentions were clear to me as their sentence.",
		"Tap 'Hit' button to start the fight.", "New missions", "REVIVE", "MISSION FAILED", "Mission is failed, but you can always try again!", "HERO IS DEAD", "The hero died while performing the mission. You can start the mission again or simply resurrect the hero.", "MISSION COMPLETE", "<color=orange>Increase</color> your <color=orange>reward</color> by watching a <color=orange>short video</color>!", "You left the mission area!", "Use the Attack button to hit the opponent.", "Hold the Block button to defence.", "Kill the other enemies.", "One bandit sat on the roof. We need to remove it from there. Click the Aiming button.", "Click the Hook button to attract enemies and objects.", "MISSION 2. LANGUAGE OF BLOOD", "The city was panting. It moaned in agony. I am like a scalpel was cutting ulcers of the city: killers, robbers, corrupt cops. But there was an evil I could not get at all. SPACE. A new drug that turn people to real zombies. Today I am going to meet with a prosecutor. He has information about who is behind all this.",
		"Go to the place marked on the map to meet with the prosecutor and get information about who is behind the spread of the new drug.", "I am late. Someone knew that he was going to tell me everything and get rid of him."
	};

	/// <summary>
	/// Russian strings, with the same length and order as engText. For example, index 2 (Pause)
	/// holds the pause title in both arrays.
	/// </summary>
	public static readonly string[] ruText = new string[49]
	{
		"Нажмите чтобы продолжить", "Загрузка...", "ПАУЗА", "ДАЛЕЕ", "МЕНЮ", "НАСТРОЙКИ", "Завершенные миссии:", "Врагов убито:", "Гражданских убито:", "Статус:",
		"Добрый", "Злой", "Звук", "Музыка", "ПОТРАЧЕНО", "Вы мертвы, но можете попробовать снова!", "РЕСТАРТ", "Найдено объектов:", "Скрытых объектов найдено:", "Бонус",
		"Вы можете получить супергеройскую <color=orange>броню</color>, посмотрев <color=orange>короткое видео</color>!", "СМОТРЕТЬ", "Необходимо подключение к интернету.", "Надоела <color=orange>реклама</color> внутри приложения? Вы всегда можете её <color=orange>отключить</color>!", "БРОНЯ УСТАНОВЛЕНА!", "Вам доступны новые миссии! Для того чтобы приступить к выполнению задания двигайтесь к маркеру на карте.", "Далее", "Используйте джойстик для перемещения.", "МИССИЯ 1. ПРИНУЖДЕНИЕ К ПОРЯДКУ", "В тёмное время суток город больше похож на зловонную клоаку. Весь сброд выползает на улицы. Кто-то с целью поживится чужим имуществом, а кто-то в надежде воплотить в жизнь свои извращённые фантазии. Я встретил их в одну из таких ночей. Банда отморозков. Их намерения были мне предельно ясны, как и их приговор.",
		"Начните бой, нажав на кнопку удара.", "Новые миссии", "ОЖИВИТЬ", "МИССИЯ ПРОВАЛЕНА", "Миссия провалена, но вы всегда можете попробовать снова!", "ГЕРОЙ ПОГИБ", "Герой погиб при выполении миссии. Вы можете начать миссию заново или просто воскресить героя.", "МИССИЯ ВЫПОЛНЕНА", "Вы можете <color=orange>увеличить</color> свою <color=orange>награду</color> за миссию, посмотрев <color=orange>короткое видео</color>!", "Вы покинули зону миссии!", "Используйте кнопку удара чтобы бить противника.", "Для защиты удерживайте кнопку блока.", "Убейте остальных врагов.", "Один бандит засел на крыше. Нужно снять его оттуда. Нажмите кнопку прицеливания.", "Нажмите кнопку крюк, для того чтобы притягивать к себе врагов и предметы.", "МИССИЯ 2. ЯЗЫК КРОВИ", "Город задыхался. Извиваясь он бился в агонии и стонал. Я словно скальпель срезал язвы города: убийц, грабителей, продажных полицейских. Но было зло до которого я никак не могу добраться. SPACE. Новый наркотик, превращающий людей в настоящих зомби. Сегодня я встречаюсь с прокурором. У него есть информация о том, кто стоит за всем этим.",
		"Отправляйтесь на место, отмеченное на карте чтобы встретится с прокурором и получить информацию о том, кто стоит за распространением нового наркотика.", "Я опоздал. Кто-то знал, что он собирается мне всё рассказать и избавился от него."
	};

	/// <summary>
	/// Casts the enum to int and indexes the array. For example, TextItems.Resume is 3, so it
	/// returns engText[3], "RESUME", or ruText[3].
	/// </summary>
	public static string GetText(TextItems item)
	{
		// Any system language other than Russian falls back to English.
		if (Application.systemLanguage == SystemLanguage.Russian)
		{
			return ruText[(int)item];
		}
		return engText[(int)item];
	}
}
