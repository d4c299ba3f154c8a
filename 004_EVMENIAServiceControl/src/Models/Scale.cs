/*
 * Holds a scale's address, status byte, numeric id and description. Each setter raises change
 * notification through SetProperty, so bound views update when any field changes.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace EVMENIA.Service.Control.Models;

public class Scale : ObservableObject
{
    private string _ip ;
    public string IP { get => _ip ; set => SetProperty( ref _ip , value ) ; }

    private byte _status ;
    public byte Status { get => _status ; set => SetProperty( ref _status , value ) ; }

    private int _scaleId ;
    public int ScaleId { get => _scaleId ; set => SetProperty( ref _scaleId , value ) ; }

    private string _description ;
    public string Description { get => _description ; set => SetProperty( ref _description , value ) ; }
}
