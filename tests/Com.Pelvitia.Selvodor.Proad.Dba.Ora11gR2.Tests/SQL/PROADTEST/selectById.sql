select name from bind_item where id = {0}
