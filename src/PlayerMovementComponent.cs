/*
 * Moves the player one tile at a time on a tilemap. Initialize sets the starting cell from the
 * world position. CanMove turns a direction into a cell offset and checks that a tile exists
 * there. Move then eases the transform toward that cell over _moveTime, updates the cell and calls
 * OnEndMove. A collision with a Blockable object retargets the running move to the current cell.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.Tilemaps;

public class PlayerMovementComponent : MonoBehaviour
{
    /// <summary>
    /// Offset between the sprite's position and the cell's corner; Move subtracts it before
    /// interpolating and adds it back afterwards.
    /// </summary>
    [SerializeField] private Vector2 _spriteSize = new Vector2(0.25f, 0);
    [SerializeField] private Tilemap _moveableTilemap;
    [FormerlySerializedAs("_position")] [SerializeField] private Vector3Int _tilePosition;
    [SerializeField] private GameInputs _lastInput;
    [SerializeField] private Vector3Int _nextMove;
    [SerializeField] private float _moveTime = 0.5f;
    public Action OnEndMove;

    private Vector2 _targetPosition;
    private bool _isMoving;

    public Vector3Int GridPosition => _tilePosition;

    public void Initialize()
    {
        _tilePosition = _moveableTilemap.WorldToCell(transform.position);
    }
    public bool CanMove(GameInputs input)
    {
        bool canMove = false;

        // A running move keeps its step: a new input is ignored until it ends.
        if (_isMoving)
        {
            return false;
        }

        switch (input)
        {
            case GameInputs.MOVE_RIGHT: _nextMove = new Vector3Int(1, 0, 0);
                break;
            case GameInputs.MOVE_UP: _nextMove = new Vector3Int(0, 1, 0);
                break;
            case GameInputs.MOVE_DOWN: _nextMove = new Vector3Int(0, -1, 0);
                break;
            case GameInputs.MOVE_LEFT: _nextMove = new Vector3Int(-1, 0, 0);
                break;
            default: return false;
        }
        
        // The offset stays in _nextMove, which Move reads, so CanMove must run first.
        canMove = _moveableTilemap.HasTile(_tilePosition + _nextMove);

        Debug.Log("Can move : " + canMove);
        
        return canMove;
    }

    public async void Move()
    {
        Vector2 startPos = transform.position - new Vector3(_spriteSize.x, _spriteSize.y, 0);
        
        // CellToWorld gives the cell's corner; the loop reads this field on each frame, so Return
        // can redirect a move already under way.
        _targetPosition = _moveableTilemap.CellToWorld(_tilePosition + _nextMove);
        
        float timeSinceDash = 0f;
        float x = 0;
        _isMoving = true;
        // The last frame can overshoot _moveTime; clamped there, x reaches 1 and the end point is exact.
        while (timeSinceDash < _moveTime)
        {
            timeSinceDash += Time.deltaTime;
            // Sine ease-out: with _moveTime 0.5, after 0.25 s the fraction is 0.5 and x = sin(π/4)
            // ≈ 0.71.
            x = Mathf.Sin((Mathf.PI/2) * Mathf.Min(timeSinceDash / _moveTime, 1));
                    
            transform.position = Vector2.Lerp(startPos, _targetPosition, x) + _spriteSize;
            // Vector2 addition drops z, so z is set back to -1 on every frame.
            transform.position= new Vector3(transform.position.x, transform.position.y, -1);
            
            await UniTask.Yield();
        }
        
        // After a Return, _nextMove is zero and the cell stays the same.
        _tilePosition += _nextMove;
        _isMoving = false;
        
        OnEndMove?.Invoke();
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Blockable"))
        {
            Return();
        }
    }

    private void Return()
    {
        _nextMove = Vector3Int.zero;
        _targetPosition = _moveableTilemap.CellToWorld(_tilePosition + _nextMove);
    }
}
