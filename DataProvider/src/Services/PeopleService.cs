/*
 * Holds people in memory keyed by Id and tracks one current person. OnChangeCurrentPerson fires
 * when CurrentPerson is set to a different value and after each deletion. GetPeople returns the
 * live dictionary, so edits made through it raise no event.
 */
using DataProvider.Models;

namespace DataProvider.Services;

public class PeopleService
{
    private Dictionary<Guid, PeopleState> _peopleStorage;
    private PeopleState? _currentPerson;

    public event Action? OnChangeCurrentPerson;

    public PeopleState? CurrentPerson
    {
        get => _currentPerson;
        set
        {
            // Setting the value already held raises nothing.
            if (_currentPerson != value)
            {
                _currentPerson = value;
                NotifyCurrentPersonStateChanged();
            }
        }
    }

    public PeopleService()
    {
        _peopleStorage = new Dictionary<Guid, PeopleState>();
    }

    public Dictionary<Guid, PeopleState> GetPeople()
    {
        return _peopleStorage;
    }

    public void CreatePerson(PeopleState person)
    {
        // Dictionary.Add throws ArgumentException when the Id is already present.
        _peopleStorage.Add(person.Id, person);
    }

    public void DeletePerson(PeopleState person)
    {
        if (_peopleStorage.ContainsKey(person.Id))
        {
            _peopleStorage.Remove(person.Id);
            // Clearing the current person fires the event once here and again below, so that
            // deletion notifies twice.
            if (CurrentPerson?.Id == person.Id)
                CurrentPerson = null;
            NotifyCurrentPersonStateChanged();
        }
    }

    private void NotifyCurrentPersonStateChanged()
    {
        OnChangeCurrentPerson?.Invoke();
    }
}
