/*
 * Holds the eight gameplay input actions. Each is named so that InputAction.Press and Hold, which
 * look up enabled actions by name, reach it. Enable and Disable switch all eight together through
 * Actions.
 */
using UnityEngine.InputSystem;

// 入力アセットから生成されるアクション（GamePlayマップ）
public class PlayerInputAcitons
{
    public GamePlayActions GamePlay = new GamePlayActions();

    public class GamePlayActions
    {
        /// <summary>
        /// Move is the only action that Program drives with a value: Hold sends performed with the
        /// stick vector, and canceled for a zero vector.
        /// </summary>
        public InputAction Move = new InputAction("Move");
        public InputAction Jump = new InputAction("Jump");
        public InputAction Attack = new InputAction("Attack");
        public InputAction Roll = new InputAction("Roll");
        public InputAction Pause = new InputAction("Pause");
        public InputAction PauseBack = new InputAction("PauseBack");
        public InputAction UISubmit = new InputAction("UISubmit");
        public InputAction UIBack = new InputAction("UIBack");

        // マップの全アクションを有効にする
        public void Enable()
        {
            foreach (InputAction action in Actions()) { action.Enable(); }
        }

        // マップの全アクションを無効にする
        public void Disable()
        {
            foreach (InputAction action in Actions()) { action.Disable(); }
        }

        // マップのアクション一覧
        InputAction[] Actions()
        {
            return new InputAction[] { Move, Jump, Attack, Roll, Pause, PauseBack, UISubmit, UIBack };
        }
    }
}
