/* The back office shell's script: the header check box of the list grids ticks every row box (name "Checkbox"). */
function SelectAll() {
    var all = document.getElementById('CheckboxAll');
    var boxes = document.getElementsByName('Checkbox');
    for (var i = 0; i < boxes.length; i++) {
        if (boxes[i].type === 'checkbox' && !boxes[i].disabled) boxes[i].checked = all ? all.checked : true;
    }
}
