/*
 * Holds the key and value of the one item being dragged plus an IsDragging flag, and raises
 * OnChange after each start, end or clear.
 */
namespace DataProvider.Services;

public class VariableDragService
{
  public string? CurrentKey { get; private set; }
  public decimal? CurrentValue { get; private set; }
  public bool IsDragging { get; private set; }

  public event Action? OnChange;

  public void StartDrag(string key, decimal value)
  {
    CurrentKey = key;
    CurrentValue = value;
    IsDragging = true;
    OnChange?.Invoke();
  }

  /// <summary>
  /// Resets the same three properties as Clear.
  /// </summary>
  public void EndDrag()
  {
    CurrentKey = null;
    CurrentValue = null;
    IsDragging = false;
    OnChange?.Invoke();
  }

  public void Clear()
  {
    CurrentKey = null;
    CurrentValue = null;
    IsDragging = false;
    OnChange?.Invoke();
  }
}
