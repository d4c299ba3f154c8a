/*
 * Backs the dialog that adds or edits a scale. The constructor copies an existing scale into
 * editable fields, Save writes them back through the repository, and Cancel only closes the
 * window. Passing no scale puts the dialog in add mode. Save is enabled only while the address is
 * valid and an id is set, and this is re-checked on every property change.
 */
using System;
using System.ComponentModel;
using System.Windows;
using GarviLix.Share.MVVM;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using EVMENIA.Service.DA.EF;
using EVMENIA.Service.DA.Repositories;
using GarviLix.Share.Helpers;

namespace EVMENIA.Service.Control.ViewModels;

public class ScaleInfoViewModel : ViewModelBase
{
    private readonly Scale _scale ;

    private string _ip ;
    public string IP { get => _ip ; set => SetProperty( ref _ip , value ) ; }

    private string _description ;
    public string Description { get => _description ; set => SetProperty( ref _description , value ) ; }

    private int? _scaleId ;
    public int? ScaleId { get => _scaleId ; set => SetProperty( ref _scaleId , value ) ; }

    private readonly ICommand _saveCommand ;
    public ICommand SaveCommand => _saveCommand ;
    
    private readonly ICommand _cancelCommand ;
    public ICommand CancelCommand => _cancelCommand ;

    private readonly ScaleRepository _scaleRepository = new () ;

    public ScaleInfoViewModel( Scale? scale = null )
    {
        _saveCommand   = new RelayCommand<Window>( ExecuteSaveCommand , CanExecuteSaveCommand ) ;
        _cancelCommand = new RelayCommand<Window>( ExecuteCancelCommand ) ;

        // Null stays null here, and the add-or-update branch in Save depends on that.
        _scale = scale! ;

        if ( _scale is not null )
        {
            IP          = _scale.IP ;
            Description = _scale.Description ;
            ScaleId     = _scale.ScaleId ;
        }

        // Cleared after the fields are copied, since Save hands this flag to the window as its
        // dialog result.
        DataChanged = false ;
    }

    private async void ExecuteSaveCommand( Window window )
    {
        // ScaleId!.Value is guarded by CanExecuteSaveCommand, which requires a non-null id before
        // Save can run.
        if ( _scale is null )
            await _scaleRepository.AddAsync( new Scale
                                             {
                                                 IP          = IP ,
                                                 Description = Description ,
                                                 ScaleId     = ScaleId!.Value ,
                                             } ) ;
        else
        {
            // Updates the caller's object in place before persisting it.
            _scale.ScaleId     = ScaleId!.Value ;
            _scale.IP          = IP ;
            _scale.Description = Description ;

            await _scaleRepository.UpdateAsync( _scale ) ;
        }

        // The window closes only after the await finishes, and the caller of ShowDialog reads
        // DataChanged as its result.
        window.DialogResult = DataChanged ;
        window.Close() ;
    }

    /// <summary>
    /// Description is optional. For example, a valid IP with no id keeps Save disabled.
    /// </summary>
    private bool CanExecuteSaveCommand( Window obj ) { return ( IPAddressHelper.IsValidIp( IP ) && ScaleId is not null ) ; }

    private void ExecuteCancelCommand( Window window ) { window.Close() ; }

    /// <summary>
    /// Save applies its CanExecute rule again whenever a field changes.
    /// </summary>
    protected override void OnPropertyChanged( PropertyChangedEventArgs e )
    {
        base.OnPropertyChanged( e ) ;
        ( _saveCommand as IRelayCommand )?.NotifyCanExecuteChanged() ;
    }
}
