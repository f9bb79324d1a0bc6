public enum SceneType
{
    StartScene,
    LevelScene,
    LoadingScene,
    GameScene
}
